/*
 * Pairs optional observable data with optional API-key secrets.
 */
using Newtonsoft.Json;

namespace RequestMiddleware.Cli.Models
{
    public record SupplierApikeyCredentials
    {
        public ObservableData? Observables { get; set; }
        public ApiKeyValues? Secrets { get; set; }
    }
}
