/*
 * Carries an optional API key as a settable, nullable string.
 */
namespace RequestMiddleware.Cli.Models
{
    public record ApiKeyValues
    {
        public string? ApiKey { get; set; }
    }
}
