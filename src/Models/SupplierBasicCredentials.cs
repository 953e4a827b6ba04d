/*
 * Pairs optional observable data with optional user-and-password secrets.
 */
using Newtonsoft.Json;

namespace RequestMiddleware.Cli.Models
{
    public record SupplierBasicCredentials
    {
        public ObservableData? Observables { get; set; }
        public BasicValues? Secrets { get; set; }
    }
}
