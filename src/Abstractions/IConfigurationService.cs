using RequestMiddleware.Cli.Configuration;
using RequestMiddleware.Cli.Configuration.Enums;

namespace RequestMiddleware.Cli.Abstractions
{
    /// <summary>
    /// Persists the selected environment and credentials. URL, token and scope getters resolve
    /// against the stored environment.
    /// </summary>
    public interface IConfigurationService
    {
        /// <summary>
        /// Sets the supplied <paramref name="environment"/> to the storage in the name of <seealso cref="Settings.ENVIRONMENT"/>
        /// to be used for building url path in the future.
        /// </summary>
        /// <param name="environment"></param>
        Task SetEnvironment(CLIEnvironment environment);
        /// <summary>
        /// Reads the set environment from storage having the name <seealso cref="Settings.ENVIRONMENT"/>.
        /// </summary>
        /// <returns></returns>
        string GetEnvironment();
        /// <summary>
        /// Adds <see cref="SupplierAuthCredentials"/> to internal storage.
        /// </summary>
        Task SetAuthCredentials(SupplierAuthCredentials supplier);
        /// <summary>
        /// Gets <see cref="SupplierAuthCredentials"/> from internal storage.
        /// </summary>
        SupplierAuthCredentials GetAuthCredentials();
        /// <summary>
        /// Gets configured middlware url for the <see cref="CLIEnvironment"/>.
        /// </summary>
        string GetMiddlewareUrl();
        /// <summary>
        /// Gets configured access token url for the <see cref="CLIEnvironment"/>.
        /// </summary>
        string GetAccessTokenUrl();
        /// <summary>
        /// Gets configured token scope for the <see cref="CLIEnvironment"/>.
        /// </summary>
        string GetScope();
        /// <summary>
        /// Gets flag indicating of whether to use internal url.
        /// </summary>
        bool UseInternalUrl();
    }
}
