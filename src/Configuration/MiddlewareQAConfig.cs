/*
 * Exposes a single fixed tenant identifier as a static read-only string.
 */
namespace RequestMiddleware.Cli.Configuration
{
    public record MiddlewareQAConfig
    {
        public static readonly string Tenant = "00000000-0000-0000-0000-000000000000";
    }
}
