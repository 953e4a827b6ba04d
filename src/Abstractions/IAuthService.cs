using System.Net.Http.Headers;

namespace RequestMiddleware.Cli.Abstractions
{
    /// <summary>
    /// Obtains tokens and applies authorization for calls to the middleware.
    /// </summary>
    public interface IAuthService
    {
        /// <summary>
        /// Gets Access token useing client credential grant.
        /// </summary>
        Task<string> GetAccessToken();
        /// <summary>
        /// Gets Access token useing client credential grant.
        /// </summary>
        Task<string> GetAccessToken(string clientid, string clientSecret);
        /// <summary>
        /// Returns the authorization value if the http client
        /// </summary>
        Task<string> SetAuthorization(HttpClient client, bool requestToken = false);
    }
}
