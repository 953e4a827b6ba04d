/*
 * Production counterpart of the integration settings. It holds the same five properties, and the
 * constructor fills them with production endpoint defaults.
 */
namespace RequestMiddleware.Cli.Configuration
{
    public record ProductionConfigs
    {
        public string? MiddlewareUrl { get; set; }
        public string? AccessTokenUrl { get; set; }
        public bool Internal { get;set; }
        public string? Scope { get; set; }
        /// <summary>
        /// Supplier is non-nullable here but nullable in the integration record. Both constructors
        /// still create an empty credentials object.
        /// </summary>
        public SupplierAuthCredentials Supplier { get; set; }
        public ProductionConfigs()
        {
            MiddlewareUrl = "https://supplychain.vendor-platform.example/supplychain/middleware/v1/vendor";
            AccessTokenUrl = "https://auth.vendor-platform.example/connect/token";
            Scope = "";
            Supplier = new SupplierAuthCredentials();
        }
    }
}
