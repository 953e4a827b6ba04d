using Microsoft.Extensions.Configuration;
using RequestMiddleware.Cli.Abstractions;
using r = RequestMiddleware.Cli;
using Configuration = RequestMiddleware.Cli.Configuration;

namespace RequestMiddleware.Cli.Services
{
    public class EndpointConfigService : IEndpointConfigService
    {
        private readonly IHttpRequestService httpRequestService;
        private readonly Configuration.SupplierAuthCredentials authCredentials;
        private readonly string middlewareUrl;

        public EndpointConfigService(IConfigurationService configuration, IHttpRequestService httpRequestService)
        {
            this.httpRequestService = httpRequestService;
            authCredentials = configuration.GetAuthCredentials();
            middlewareUrl = configuration.GetMiddlewareUrl();
        }
        public async Task AddEndpointConfig(string endpoint, string json)
        {
            var url = middlewareUrl + "/" + authCredentials.Name + "/endpoints/" + endpoint + "/config";
            var success = await httpRequestService.SendPutRequest(url, json);
            if (success)
            {
                r.ConsoleHelper.WriteSuccess("Endpoint config have been successfully added.");
            }
            else
            {
                r.ConsoleHelper.WriteError("Unable to add endpoint config.");
            }
        }

        public async Task GetEndpointConfig(string endpoint)
        {
            var url = middlewareUrl + "/" + authCredentials.Name + "/endpoints/" + endpoint + "/config";
            var result = await httpRequestService.SendGetRequest(url);
            if (result != null && result.IsSuccessStatusCode)
            {
                r.ConsoleHelper.WriteSuccess(await result.Content.ReadAsStringAsync());
            }
            else
            {
                r.ConsoleHelper.WriteError("Unable to get endpoint");
            }
        }

        public async Task RemoveEndpointConfig(string endpoint)
        {
            var url = middlewareUrl + "/" + authCredentials.Name + "/endpoints/" + endpoint + "/config";
            var result = await httpRequestService.SendDeleteRequest(url);
            if (result)
            {
                r.ConsoleHelper.WriteSuccess("Endpoint config have been successfully removed.");
            }
            else
            {
                r.ConsoleHelper.WriteError("Unable to remove endpoint config.");
            }
        }
    }
}
