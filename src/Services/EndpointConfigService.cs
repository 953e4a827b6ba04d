/*
 * Adds, reads and removes an endpoint's configuration on the middleware through authorized HTTP
 * requests, printing the outcome. All three methods use the URL form
 * middlewareUrl/Name/endpoints/endpoint/config. For example, Name s1 and endpoint orders give
 * base/s1/endpoints/orders/config.
 */
using Microsoft.Extensions.Configuration;
using RequestMiddleware.Cli.Abstractions;
using RequestMiddleware.Cli.Configuration;

namespace RequestMiddleware.Cli.Services
{
    public class EndpointConfigService : IEndpointConfigService
    {
        private readonly IHttpRequestService httpRequestService;
        private readonly SupplierAuthCredentials authCredentials;
        private readonly string middlewareUrl;

        public EndpointConfigService(IConfigurationService configuration, IHttpRequestService httpRequestService)
        {
            this.httpRequestService = httpRequestService;
            // Credentials and URL are captured once, so a later environment change is not seen by
            // this instance.
            authCredentials = configuration.GetAuthCredentials();
            middlewareUrl = configuration.GetMiddlewareUrl();
        }
        public async Task AddEndpointConfig(string endpoint, string json)
        {
            // The endpoint is concatenated as given, without escaping.
            var url = middlewareUrl + "/" + authCredentials.Name + "/endpoints/" + endpoint + "/config";
            var success = await httpRequestService.SendPutRequest(url, json);
            if (success)
            {
                ConsoleHelper.WriteSuccess("Endpoint config have been successfully added.");
            }
            else
            {
                ConsoleHelper.WriteError("Unable to add endpoint config.");
            }
        }

        public async Task GetEndpointConfig(string endpoint)
        {
            var url = middlewareUrl + "/" + authCredentials.Name + "/endpoints/" + endpoint + "/config";
            var result = await httpRequestService.SendGetRequest(url);
            // A null result means authorization failed and the error was already printed; the body
            // is printed only on a success status.
            if (result != null && result.IsSuccessStatusCode)
            {
                ConsoleHelper.WriteSuccess(await result.Content.ReadAsStringAsync());
            }
            else
            {
                ConsoleHelper.WriteError("Unable to get endpoint");
            }
        }

        public async Task RemoveEndpointConfig(string endpoint)
        {
            var url = middlewareUrl + "/" + authCredentials.Name + "/endpoints/" + endpoint + "/config";
            var result = await httpRequestService.SendDeleteRequest(url);
            // False covers both an authorization failure and a non-success status.
            if (result)
            {
                ConsoleHelper.WriteSuccess("Endpoint config have been successfully removed.");
            }
            else
            {
                ConsoleHelper.WriteError("Unable to remove endpoint config.");
            }
        }
    }
}
