/*
 * String constants used across the CLI: labels for request, response and error log entries, a
 * message for unauthorized access, and identifiers naming the supported authentication kinds.
 */
namespace RequestMiddleware.Cli.Configuration
{
    public class Constants
    {
        #region Logs
        public const string REQUEST = "request";
        public const string RESPONSE = "response";
        public const string ERROR = "error response";
        /// <summary>
        /// The message names an 'auth-credentials' command, so renaming that command would leave
        /// this text out of date.
        /// </summary>
        public const string UNAUTHORIZED_ERROR = "Unauthorized access. Please add or reconfigure clientId, clientSecret or apiKey using 'auth-credentials' command.";
        #endregion

        #region auth types
        public const string BasicAuthenticationKind = "GlobalBasic";
        public const string OAuth2AuthenticationKind = "OAuthClientCredentialsBasicBearer";
        public const string OAuth2AuthorizationCode = "OAuth2AuthorizationCode";
        public const string ApiKeyAuthenticationKind = "ApiKey";
        #endregion
    }
}
