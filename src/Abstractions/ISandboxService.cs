/*
 * Declares one call that sends a sandbox request for an endpoint from a path, with an optional
 * SandboxResponseProperties array that defaults to null.
 */
using RequestMiddleware.Cli.Configuration.Enums;
using RequestMiddleware.Cli.Models;

namespace RequestMiddleware.Cli.Abstractions
{
    public interface ISandboxService
    {
        Task SendSandboxRequest(string path, string endpoint, SandboxResponseProperties[] properties = null);
    }
}
