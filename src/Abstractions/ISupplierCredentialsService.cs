/*
 * Declares one call that sends vendor credentials given as text.
 */
namespace RequestMiddleware.Cli.Abstractions
{
    public interface ISupplierCredentialsService
    {
        Task AddSupplierCredentials(string supplierCredentials);
    }
}
