/*
 * Declares add, get and delete calls for each of three template kinds per endpoint: request,
 * response and error response. The add calls take an endpoint and a file argument. All nine calls
 * return a bare Task, so a get hands no template back to its caller.
 */
namespace RequestMiddleware.Cli.Abstractions
{
    public interface ISupplierTemplateService
    {
        Task AddRequestTemplate(string endpoint, string file);
        Task GetRequestTemplate(string endpoint);
        Task DeleteRequestTemplate(string endpoint);

        Task AddResponseTemplate(string endpoint, string file);
        Task GetResponseTemplate(string endpoint);
        Task DeleteResponseTemplate(string endpoint);

        Task AddErrorResponseTemplate(string endpoint, string file);
        Task GetErrorResponseTemplate(string endpoint);
        Task DeleteErrorResponseTemplate(string endpoint);
    }
}
