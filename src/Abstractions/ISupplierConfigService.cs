/*
 * Declares add, get and remove calls for vendor configuration; add takes the configuration as
 * text.
 */
namespace RequestMiddleware.Cli.Abstractions
{
    public interface ISupplierConfigService
    {
        Task AddSupplierConfigs(string supplierConfig);
        Task GetSupplierConfigs();
        Task RemoveSupplierConfigs();
    }
}
