/*
 * Holds one supplier's name, client id, client secret, API key and access token. The constructor
 * sets each to an empty string, so none of them starts as null.
 */
namespace RequestMiddleware.Cli.Configuration
{
    public record SupplierAuthCredentials
    {
        public string Name { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string STAPIKey { get; set; }
        public string AccessToken { get; set; }

        public SupplierAuthCredentials()
        {
            Name = string.Empty;
            ClientId = string.Empty;
            ClientSecret = string.Empty;
            STAPIKey = string.Empty;
            AccessToken = string.Empty;
        }
    }
}
