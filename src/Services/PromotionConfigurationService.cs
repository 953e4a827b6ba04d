/*
 * Submits a configuration promotion request to the middleware. The model is serialized to JSON,
 * posted to middlewareUrl/Name/promotion, and the outcome is printed.
 */
using RequestMiddleware.Cli.Abstractions;
using RequestMiddleware.Cli.Models;
using System.Text.Json;
using RequestMiddleware.Cli.Configuration;

namespace RequestMiddleware.Cli.Services
{
    public class PromotionConfigurationService : IPromotionConfigurationService
    {
        public readonly IHttpRequestService httpRequestService;
        private readonly SupplierAuthCredentials authCredentials;
        private readonly string middlewareUrl;
        public PromotionConfigurationService(IConfigurationService configuration, IHttpRequestService httpRequestService)
        {
            this.httpRequestService = httpRequestService;
            // Credentials and URL are read once at construction from the current environment.
            authCredentials = configuration.GetAuthCredentials();
            middlewareUrl = configuration.GetMiddlewareUrl();
        }

        public async Task Promote(ConfigurationPromotionModel model)
        {
            var url = middlewareUrl + "/" + authCredentials.Name + "/promotion";
            // Serialized with default JsonSerializer options, so property names keep their C#
            // casing.
            var json = JsonSerializer.Serialize(model);
            var result = await httpRequestService.SendPostRequest(url, json);
            // A null result means authorization failed; otherwise the status code decides success.
            if (result != null && result.IsSuccessStatusCode)
            {
                ConsoleHelper.WriteSuccess("Promotion request has been successfully accepted.");
            }
            else
            {
                ConsoleHelper.WriteError("Unable to process promotion request.Please try again.");
            }
        }
    }
}
