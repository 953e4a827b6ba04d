/*
 * Declares one call that promotes configuration as described by a ConfigurationPromotionModel.
 */
using RequestMiddleware.Cli.Models;

namespace RequestMiddleware.Cli.Abstractions
{
    public interface IPromotionConfigurationService
    {
        Task Promote(ConfigurationPromotionModel model);
    }
}
