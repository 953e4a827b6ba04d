/*
 * Manages a supplier's configuration on the middleware from the command line. Each method builds a
 * URL from the middleware base address and the configured credential name, sends it to the HTTP
 * request service as a PUT, GET or DELETE, and reports the outcome on the console instead of
 * returning or throwing it. The base address and credentials are read once in the constructor and
 * shared by every call. The config-level methods target `{middlewareUrl}/{Name}/config`, and the
 * endpoint methods target `{middlewareUrl}/{Name}/endpoints/{endpoint}/config`.
 */
using RequestMiddleware.Cli.Abstractions;
using RequestMiddleware.Cli.Configuration;
using System.Text.Json;

namespace RequestMiddleware.Cli.Services;

public class SupplierConfigService : ISupplierConfigService
{
    private readonly IHttpRequestService httpRequestService;
    private readonly SupplierAuthCredentials authCredentials;
    private readonly string middlewareUrl;

    public SupplierConfigService(IConfigurationService configuration, IHttpRequestService httpRequestService)
    {
        this.httpRequestService = httpRequestService;
        // These values are resolved once here, so this instance does not see configuration changes
        // made after construction.
        this.authCredentials = configuration.GetAuthCredentials();
        this.middlewareUrl = configuration.GetMiddlewareUrl();
    }

    public async Task AddSupplierConfigs(string supplierConfig)
    {
        // With base `M` and name `N`, this yields `M/N/config`. The get and remove methods use the
        // same address, so all three act on one config resource per supplier.
        var url = this.middlewareUrl + "/" + this.authCredentials.Name + "/config";
        // The config string is forwarded unparsed; the JSON content type is declared but not
        // checked here.
        var hasAdded = await this.httpRequestService.SendPutRequest(url, supplierConfig, "application/json");
        if (hasAdded)
        {
            ConsoleHelper.WriteSuccess("Vendor configs have been successfully added.");
        }
        else
        {
            ConsoleHelper.WriteError("Unable to add vendor configs.");
        }
    }

    public async Task GetSupplierConfigs()
    {
        var url = this.middlewareUrl + "/" + this.authCredentials.Name + "/config";
        var response = await this.httpRequestService.SendGetRequest(url);
        // A null response and a non-success status produce the same error. On success, the raw
        // response body is printed as-is through the success writer.
        if (response != null && response.IsSuccessStatusCode)
        {
            ConsoleHelper.WriteSuccess(await response.Content.ReadAsStringAsync());
        }
        else
        {
            ConsoleHelper.WriteError("Unable to get vendor configs.");
        }
    }

    public async Task RemoveSupplierConfigs()
    {
        var url = this.middlewareUrl + "/" + this.authCredentials.Name + "/config";
        var hasRemoved = await this.httpRequestService.SendDeleteRequest(url);
        if (hasRemoved)
        {
            ConsoleHelper.WriteSuccess("Vendor configs have been successfully removed.");
        }
        else
        {
            ConsoleHelper.WriteError("Unable to remove vendor configs.");
        }
    }

    public async Task AddSupplierEndpointConfig(string endpoint, Uri url)
    {
        var fullUrl = $"{this.middlewareUrl}/{this.authCredentials.Name}/endpoints/{endpoint}/config";
        // The body is built here rather than supplied by the caller: an anonymous object
        // serialized to a JSON object with a single `Url` property holding the URI's string form.
        var supplierConfig = JsonSerializer.Serialize(new { Url = url.ToString() });
        var hasAdded = await this.httpRequestService.SendPutRequest(fullUrl, supplierConfig, "application/json");
        if (hasAdded)
        {
            ConsoleHelper.WriteSuccess("Endpoint config have been successfully added.");
        }
        else
        {
            ConsoleHelper.WriteError("Unable to add endpoint config.");
        }
    }

    public async Task GetSupplierEndpointConfig(string endpoint)
    {
        var url = $"{this.middlewareUrl}/{this.authCredentials.Name}/endpoints/{endpoint}/config";
        var response = await this.httpRequestService.SendGetRequest(url);
        if (response != null && response.IsSuccessStatusCode)
        {
            ConsoleHelper.WriteSuccess(await response.Content.ReadAsStringAsync());
        }
        else
        {
            ConsoleHelper.WriteError("Unable to get endpoint");
        }
    }

    public async Task RemoveSupplierEndpointConfig(string endpoint)
    {
        var url = $"{this.middlewareUrl}/{this.authCredentials.Name}/endpoints/{endpoint}/config";
        var hasRemoved = await this.httpRequestService.SendDeleteRequest(url);
        if (hasRemoved)
        {
            ConsoleHelper.WriteSuccess("Endpoint config have been successfully removed.");
        }
        else
        {
            ConsoleHelper.WriteError("Unable to remove endpoint config.");
        }
    }
}
