/*
 * Sends GET, PUT, POST and DELETE requests with a Bearer token, all through
 * TrySendAuthorizedRequest. Each request gets a new client, authorized from the stored token. On a
 * 401 the token is force-refreshed and the request is sent once more. The bool-returning methods
 * collapse any failure to false, while the others return the response or null.
 */
using RequestMiddleware.Cli.Configuration;
using RequestMiddleware.Cli.Abstractions;
using System.Net;
using System.Text;

namespace RequestMiddleware.Cli.Services
{
    public class HttpRequestService : IHttpRequestService
    {
        private readonly IHttpClientFactory httpClientFactory;
        private readonly IAuthService authService;
        public HttpRequestService(IHttpClientFactory httpClientFactory, IAuthService authService)
        {
            this.httpClientFactory = httpClientFactory;
            this.authService = authService;
        }

        /// <summary>
        /// Returns null only when authorization cannot be set. Otherwise it returns the last
        /// response, even a second 401, after printing the error.
        /// </summary>
        private async Task<HttpResponseMessage?> TrySendAuthorizedRequest(Func<HttpClient, Task<HttpResponseMessage>> requestFunc)
        {
            var httpClient = httpClientFactory.CreateClient();
            var message = await authService.SetAuthorization(httpClient, false);
            if (!string.IsNullOrEmpty(message))
            {
                ConsoleHelper.WriteError(message);
                return null;
            }
            var response = await requestFunc(httpClient);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // Passing true makes SetAuthorization fetch a new token even though the stored one
                // looked valid.
                message = await authService.SetAuthorization(httpClient, true);
                if (!string.IsNullOrEmpty(message))
                {
                    ConsoleHelper.WriteError(message);
                    return null;
                }
                // requestFunc runs again on the same client, so PUT and POST resend the same
                // content object.
                response = await requestFunc(httpClient);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    ConsoleHelper.WriteError(Constants.UNAUTHORIZED_ERROR);
                }
            }
            return response;
        }

        public async Task<bool> SendDeleteRequest(string url)
        {
            var result = await TrySendAuthorizedRequest(async client => await client.DeleteAsync(url));
            return result?.IsSuccessStatusCode ?? false;
        }

        public async Task<HttpResponseMessage?> SendGetRequest(string url)
        {
            return await TrySendAuthorizedRequest(async client => await client.GetAsync(url));
        }

        public async Task<bool> SendPutRequest(string url, string data, string mediaType = "application/json")
        {
            // The content is built once outside the lambda and is shared by both attempts.
            var content = new StringContent(data, Encoding.UTF8, mediaType);
            var result = await TrySendAuthorizedRequest(async client => await client.PutAsync(url, content));
            return result?.IsSuccessStatusCode ?? false;
        }

        public async Task<HttpResponseMessage?> SendPostRequest(string url, string data, string mediaType = "application/json")
        {
            var content = new StringContent(data, Encoding.UTF8, mediaType);
            return await TrySendAuthorizedRequest(async client => await client.PostAsync(url, content));
        }

    }
}
