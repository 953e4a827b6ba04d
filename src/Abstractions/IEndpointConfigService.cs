/*
 * Declares add, get and remove calls for configuration keyed by endpoint name; add takes the
 * configuration as JSON text.
 */
namespace RequestMiddleware.Cli.Abstractions
{
    public interface IEndpointConfigService
    {
        Task AddEndpointConfig(string endpoint, string json);
        Task GetEndpointConfig(string endpoint);
        Task RemoveEndpointConfig(string endpoint);
    }
}
