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
        private readonly string middlwareUrl;

        public EndpointConfigService(IConfigurationService configuration, IHttpRequestService httpRequestService)
        {
            this.httpRequestService = httpRequestService;
            authCredentials = configuration.GetAuthCredentials();
            middlwareUrl = configuration.GetMiddlwareUrl();
        }
        public async Task AddEndpointConfig(string endpoint, string json)
        {
            var urlBuilder = middlwareUrl + "/" + authCredentials.Name + "/endpoints/" + endpoint + "/config";
            var success = await httpRequestService.SendPutRequest(urlBuilder, json);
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
            var urlBuilder = middlwareUrl + "/" + authCredentials.Name + "/endpoints/" + endpoint + "/config";
            var result = await httpRequestService.SendGetRequest(urlBuilder);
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
            var urlBuilder = middlwareUrl + "/" + authCredentials.Name + "/endpoints/" + endpoint + "/config";
            var result = await httpRequestService.SendDeleteRequest(urlBuilder);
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
