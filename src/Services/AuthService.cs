/*
 * Gets OAuth client-credentials access tokens from the configured token URL and attaches them as a
 * Bearer header on an HttpClient. SetAuthorization reuses the encrypted token stored in settings
 * while it is unexpired and no refresh is requested. Otherwise it fetches a new token through
 * GetAccessToken, which posts the decrypted client secret.
 */
using RequestMiddleware.Cli.Abstractions;
using RequestMiddleware.Cli.Models;
using System.Net.Http.Json;
using System.IdentityModel.Tokens.Jwt;
using RequestMiddleware.Cli.Configuration;
using RequestMiddleware.Cli.Configuration.Enums;
using System.Net.Http.Headers;

namespace RequestMiddleware.Cli.Services
{
    public class AuthService : IAuthService
    {
        private readonly IConfigurationService configurationService;
        private readonly IHttpClientFactory httpClientFactory;
        public AuthService(IConfigurationService configurationService, IHttpClientFactory httpClientFactory)
        {
            this.configurationService = configurationService;
            this.httpClientFactory = httpClientFactory;
        }

        public async Task<string> GetAccessToken(string clientId, string clientSecret)
        {
            var tokenUrl = configurationService.GetAccessTokenUrl();
            return await GetAccessToken(clientId, clientSecret, tokenUrl);
        }

        public async Task<string> GetAccessToken()
        {
            var auth = configurationService.GetAuthCredentials();
            var tokenUrl = configurationService.GetAccessTokenUrl();
            return await GetAccessToken(auth.ClientId, AesHelper.Decrypt(auth.ClientSecret), tokenUrl);
        }

        private async Task<string> GetAccessToken(string clientId, string clientSecret, string tokenUrl)
        {
            var form = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("client_id",clientId),
                new KeyValuePair<string, string>("client_secret", clientSecret),
                new KeyValuePair<string, string>("grant_type","client_credentials"),
            };
            // The scope field is sent only when the environment's Internal setting is true.
            if (configurationService.UseInternalUrl())
            {
                form.Add(new KeyValuePair<string, string>("scope", configurationService.GetScope()));
            }
            FormUrlEncodedContent content = new FormUrlEncodedContent(form);
            var httpClient = httpClientFactory.CreateClient();
            var response = await httpClient.PostAsync(tokenUrl, content);
            if (response.IsSuccessStatusCode)
            {
                var responseBody = await response.Content.ReadFromJsonAsync<AccessTokenModel>();
                return responseBody?.AccessToken ?? "";
            }
            // A non-success status or a body without a token gives an empty string, which
            // SetAuthorization treats as unauthorized.
            return "";
        }

        /// <summary>
        /// Returns an empty string on success or the unauthorized error text; callers treat any
        /// non-empty result as failure. Passing requestToken as true forces a fresh token even if
        /// the stored one has not expired.
        /// </summary>
        public async Task<string> SetAuthorization(HttpClient httpClient, bool requestToken)
        {
            var supplier = configurationService.GetAuthCredentials();
            if (UseStAppKey())
            {
                httpClient.DefaultRequestHeaders.Add("ST-APP-Key", AesHelper.Decrypt(supplier.STAPIKey));
            }
            var accessToken = AesHelper.Decrypt(supplier.AccessToken);
            // An empty stored token fails here without trying to fetch a new one, even when
            // requestToken is true.
            if (string.IsNullOrEmpty(accessToken))
            {
                return Constants.UNAUTHORIZED_ERROR;
            }
            // The stored token must be a well-formed JWT; its expiry is compared with the current
            // UTC time.
            var jwt = new JwtSecurityToken(accessToken);
            bool isTokenInvalid = DateTime.UtcNow > jwt.ValidTo;
            if (requestToken || isTokenInvalid)
            {
                // The fetched token is only placed on the header and is not written back to
                // settings. Later calls therefore fetch again once the stored token has expired.
                accessToken = await GetAccessToken();
                if (string.IsNullOrEmpty(accessToken))
                {
                    return Constants.UNAUTHORIZED_ERROR;
                }
            }
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            return string.Empty;
        }

        private bool UseStAppKey()
        {
            return Helper.IsProduction(Helper.GetCLIEnvironment(configurationService.GetEnvironment())) && !configurationService.UseInternalUrl();
        }
    }
}
