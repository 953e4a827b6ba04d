/*
 * Settings for the integration environment: middleware URL, token URL, scope, an internal flag and
 * supplier credentials. The constructor gives each of these a default, so a new instance starts
 * with no null properties.
 */
namespace RequestMiddleware.Cli.Configuration
{
    public record IntegrationConfigs
    {
        public string? MiddlewareUrl { get; set; }
        public string? AccessTokenUrl { get; set; }
        public bool Internal { get; set; }
        public string? Scope { get; set; }
        public SupplierAuthCredentials? Supplier { get; set; }

        public IntegrationConfigs()
        {
            MiddlewareUrl = "https://api-integration.vendor-platform.example/supplychain/middleware/v1/vendor";
            AccessTokenUrl = "https://auth-integration.vendor-platform.example/connect/token";
            // Scope starts as an empty string rather than null.
            Scope = "";
            Supplier = new SupplierAuthCredentials();
        }
    }
}
