/*
 * Holds the help texts passed into Option constructors. The template builder uses the add, remove
 * and get groups; the other groups describe sandbox and configuration-promotion options.
 * Multi-line texts embed \n inside one constant so help shows them as separate lines.
 */
using RequestMiddleware.Cli.Configuration.Enums;
using System.CommandLine;
using System.CommandLine.Help;

namespace RequestMiddleware.Cli
{
    public static class OptionDescriptions
    {
        // template options
        public const string PATH = "Specifies the directory where endpoints' templates are located in your machine.";
        /// <summary>
        /// Matches the add handler, where this flag overrides --endpoint and the kind flags.
        /// </summary>
        public const string ALL_ENDPOINTS = "Specifies whether all templates existing in the '--path' directory should be sent to middlware.";

        /// <summary>
        /// The no-flag rule stated here is the addAll case in AddTemplatesForEndpoint.
        /// </summary>
        public const string ENDPOINT_ADD = "Specifies which endpoint's templates should be sent.\n" +
            "This option is ignored if '--all-endpoints' option is enabled.\n" +
            "If none of the three options '--request', '--response' and '--error' are enabled, then all three templates for the endpoint are sent.";
        public const string REQUEST_ADD = "Specifies whether to send 'Request' template for this endpoint.\n" +
            "Works only if '--endpoint' option is specified.";
        public const string RESPONSE_ADD = "Specifies whether to send 'Response' template for this endpoint.\n" +
            "Works only if '--endpoint' option is specified.";
        public const string ERROR_ADD = "Specifies whether to send 'Error Response' template for this endpoint.\n" +
            "Works only if '--endpoint' option is specified.";

        /// <summary>
        /// For remove and get, --endpoint is a required option, and with no kind flag nothing is
        /// removed or read.
        /// </summary>
        public const string ENDPOINT_REMOVE = "Specifies which endpoint's templates should be removed from middlweare";
        public const string REQUEST_REMOVE = "Specifies whether to remove 'Request' template for this endpoint.\n" +
            "Works only if '--endpoint' option is specified.";
        public const string RESPONSE_REMOVE = "Specifies whether to remove 'Response' template for this endpoint.\n" +
            "Works only if '--endpoint' option is specified.";
        public const string ERROR_REMOVE = "Specifies whether to remove 'Error Response' template for this endpoint.\n" +
            "Works only if '--endpoint' option is specified.";

        public const string ENDPOINT_GET = "Specifies which endpoint's templates read from middlweare";
        public const string REQUEST_GET = "Gets 'Request' template from middlweare for this '--endpoint'.\n" +
            "Works only if '--endpoint' option is specified.";
        public const string RESPONSE_GET = "Gets 'Response' template from middlweare for this '--endpoint'.\n" +
            "Works only if '--endpoint' option is specified.";
        public const string ERROR_GET = "Gets 'Error Response' template from middlweare for this '--endpoint'.\n" +
            "Works only if '--endpoint' option is specified.";

        /// <summary>
        /// The constant ends with its lead-in line and a newline; it holds no property names
        /// itself.
        /// </summary>
        public const string SANDBOX_PROPERTIES = "Specifies which properties from sandbox response body to show.\n" +
         "Valid properties are: \n";
        public const string SANDBOX_PATH = "Specifies the directory where sandbox request body templates are located in your machine.";

        // configuration promotion options
        public const string ALL_CONFIGURATIONS = "If true will move all endpoints' configuration from Integration to Production.";
        /// <summary>
        /// Each promotion text describes one direction, from Integration to Production, both
        /// CLIEnvironment values.
        /// </summary>
        public const string ALL_TEMPLATES = "If true will move all endpoints' request/response/error templates from Integration to Production.";
        public const string VENDOR_CONFIGURATION = "If true will move vendor configuration from Integration to Production.";
        /// <summary>
        /// ENDPOINT names one endpoint; each INCLUDE_ text below covers one part of its promotion:
        /// configuration, request, response or error template.
        /// </summary>
        public const string ENDPOINT = "Specifies which <endpoint>'s configuration and templates to move from Integration to Production.";
        public const string INCLUDE_ENDPOINT = "If true will move specified <endpoint>'s configuration from Integration to Production.";
        public const string INCLUDE_REQUEST = "If true will move specified <endpoint>'s request template from Integration to Production.";
        public const string INCLUDE_RESPONSE = "If true will move specified <endpoint>'s response template from Integration to Production.";
        public const string INCLUDE_ERROR = "If true will move specified <endpoint>'s error template from Integration to Production.";
    }
}
