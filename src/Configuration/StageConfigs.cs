/*
 * Default Stage settings for calling the middleware and requesting its access token.
 */
namespace RequestMiddleware.Cli.Configuration;

public record StageConfigs
{
    public string MiddlewareUrl { get; set; } = "https://request-middleware.qa.internal.example/api/internal/1-rm/vendor";
    public string AccessTokenUrl { get; set; } = $"https://login.microsoftonline.com/{MiddlewareQAConfig.Tenant}/oauth2/v2.0/token";
    public bool Internal { get; set; } = true;
    /// <summary>
    /// A scope ending in /.default asks for every permission statically granted to that
    /// application.
    /// </summary>
    public string Scope { get; set; } = "api://YOUR_APP_ID/.default";
    public SupplierAuthCredentials Supplier { get; set; } = new();
}
