/*
 * Default QA settings for calling the middleware and requesting its access token.
 */
namespace RequestMiddleware.Cli.Configuration;

public record QAConfigs
{
    public string MiddlewareUrl { get; set; } = "https://request-middleware.qa.internal.example/api/internal/1-rm/vendor";
    /// <summary>
    /// The tenant is read from MiddlewareQAConfig when each instance is built, forming the identity
    /// platform v2.0 token endpoint.
    /// </summary>
    public string AccessTokenUrl { get; set; } = $"https://login.microsoftonline.com/{MiddlewareQAConfig.Tenant}/oauth2/v2.0/token";
    public bool Internal { get; set; } = true;
    public string Scope { get; set; } = "api://YOUR_APP_ID/.default";
    public SupplierAuthCredentials Supplier { get; set; } = new();
}
