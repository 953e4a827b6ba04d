/*
 * Default connection and token settings for the middleware vendor endpoint; public setters let
 * bound configuration replace each value.
 */
namespace RequestMiddleware.Cli.Configuration;

public record PartnersConfigs
{
    public string MiddlewareUrl { get; set; } = "https://request-middleware.qa.internal.example/api/internal/1-rm/vendor";
    public string AccessTokenUrl { get; set; } = $"https://login.microsoftonline.com/{MiddlewareQAConfig.Tenant}/oauth2/v2.0/token";
    public bool Internal { get; set; } = true;
    public string Scope { get; set; } = "api://YOUR_APP_ID/.default";
    /// <summary>
    /// Each instance builds its own credentials object, so one record's changes never reach
    /// another.
    /// </summary>
    public SupplierAuthCredentials Supplier { get; set; } = new();
}
