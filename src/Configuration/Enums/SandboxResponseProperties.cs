/*
 * Names the parts of a sandbox response that SendSandboxRequest's optional properties array can
 * select: configs, templates, each request and response stage, and the error.
 */
namespace RequestMiddleware.Cli.Configuration.Enums
{
    public enum SandboxResponseProperties
    {
        VendorConfig,
        EndpointConfig,
        SandboxConfig,
        MergedConfig,
        RequestTemplate,
        ResponseTemplate,
        ErrorResponseTemplate,
        SourceRequest,
        RenderedRequest,
        ConvertedRequest,
        SourceResponse,
        RenderedResponse,
        ConvertedResponse,
        Error
    }
}
