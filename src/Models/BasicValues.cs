/*
 * Holds an optional user and password, both nullable, settable strings.
 */
namespace RequestMiddleware.Cli.Models
{
    public record BasicValues
    {
        public string? User { get;set; }
        public string? Password { get; set; }
    }
}
