/*
 * Sends a supplier's credentials to the middleware as a JSON PUT to
 * `{middlewareUrl}/{Name}/credentials` and reports success or failure on the console rather than
 * returning it. The base address and name are read once from configuration at construction.
 */
using RequestMiddleware.Cli.Abstractions;
using RequestMiddleware.Cli.Configuration;

namespace RequestMiddleware.Cli.Services;

public class SupplierCredentialsService : ISupplierCredentialsService
{
   private readonly IHttpRequestService httpRequestService;
   private readonly SupplierAuthCredentials authCredentials;
   private readonly string middlewareUrl;

    public SupplierCredentialsService(IConfigurationService configuration, IHttpRequestService httpRequestService)
    {
        this.authCredentials = configuration.GetAuthCredentials();
        this.middlewareUrl = configuration.GetMiddlewareUrl();
        this.httpRequestService = httpRequestService;
    }

    public async Task AddSupplierCredentials(string supplierCredentials)
    {
        var url = this.middlewareUrl + "/" + this.authCredentials.Name + "/credentials";
        // The credential string is forwarded unmodified; only the boolean outcome of the PUT is
        // used.
        var hasAdded = await this.httpRequestService.SendPutRequest(url, supplierCredentials, "application/json");
        if (hasAdded)
        {
            ConsoleHelper.WriteSuccess("Vendor credentials have been successfully added.");
        }
        else
        {
            ConsoleHelper.WriteError("Unable to add vendor credentials.");
        }
    }
}
