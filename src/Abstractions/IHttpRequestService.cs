using System.Net.Http.Headers;

namespace RequestMiddleware.Cli.Abstractions
{
    /// <summary>
    /// Put and Delete return only success as a bool, while Post and Get return the full response
    /// for the caller to inspect.
    /// </summary>
    public interface IHttpRequestService
    {
        /// <summary>
        /// Sends a Put Request
        /// </summary>
        Task<bool> SendPutRequest(string url, string data, string mediaType = "application/json");
        /// <summary>
        /// Sends a Post Request
        /// </summary>
        Task<HttpResponseMessage> SendPostRequest(string url, string data, string mediaType = "application/json");
        Task<HttpResponseMessage> SendGetRequest(string url);
        Task<bool> SendDeleteRequest(string url);
    }
}
