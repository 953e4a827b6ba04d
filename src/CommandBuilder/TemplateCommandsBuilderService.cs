/*
 * Builds the "template" command and its add, get and remove subcommands, turning option flags into
 * calls on ISupplierTemplateService. Add either walks every immediate subdirectory of --path,
 * using each folder name as an endpoint and sending all three template kinds, or handles one named
 * endpoint. For add, an endpoint given with no kind flag means all three kinds. For get and remove
 * it means none, so no call is made. Every service call is awaited in turn, so a failing call
 * stops the ones after it.
 */
using RequestMiddleware.Cli.Abstractions;
using System.CommandLine;

namespace RequestMiddleware.Cli.CommandBuilder
{
    public class TemplateCommandsBuilderService
    {
        /// <summary>
        /// The only collaborator; set once in the constructor.
        /// </summary>
        private ISupplierTemplateService supplierTemplate;

        public TemplateCommandsBuilderService(ISupplierTemplateService supplierTemplate)
        {
            this.supplierTemplate = supplierTemplate;
        }

        /// <summary>
        /// Public entry; returns the parent command to be registered with the CLI root.
        /// </summary>
        public Command AddTemplateCommands()
        {
            // request-middleware-cli template [command]
            var templatesCommand = new Command("template", "Vendor templates");
            // Subcommands are added in the order add, get, remove.
            templatesCommand.AddCommand(TemplatesAddCommand());
            templatesCommand.AddCommand(TemplatesGetCommand());
            templatesCommand.AddCommand(TemplatesDeleteCommand());

            return templatesCommand;
        }

        private Command TemplatesAddCommand()
        {
            // --path is required for add even when a single --endpoint is given, because every add
            // call passes it as the file argument.
            var pathOption = new Option<string>("--path", OptionDescriptions.PATH) { IsRequired = true };
            // Boolean flags bind to true when present on the command line and to false when
            // absent.
            var allEndpointsOption = new Option<bool>("--all-endpoints", OptionDescriptions.ALL_ENDPOINTS);

            // Unlike get and remove, --endpoint is optional here because --all-endpoints can stand
            // in for it.
            var endpointOption = new Option<string>("--endpoint", OptionDescriptions.ENDPOINT_ADD);
            var requestOption = new Option<bool>("--request", OptionDescriptions.REQUEST_ADD);
            var responseOption = new Option<bool>("--response", OptionDescriptions.RESPONSE_ADD);
            var errorOption = new Option<bool>("--error", OptionDescriptions.ERROR_ADD);

            var templateAddCommand = new Command("add", "Add vendor templates to the middleware.");
            templateAddCommand.Add(pathOption);
            templateAddCommand.Add(allEndpointsOption);
            templateAddCommand.Add(endpointOption);
            templateAddCommand.Add(requestOption);
            templateAddCommand.Add(responseOption);
            templateAddCommand.Add(errorOption);

            // The six lambda parameters bind by position to the six options listed after it.
            templateAddCommand.SetHandler(async (string path, bool allEndpoints, string endpoint, bool request, bool response, bool error) =>
            {
                // --all-endpoints takes precedence; --endpoint and the kind flags are ignored when
                // it is set.
                if (allEndpoints)
                {
                    await AddAllTemplates(path); // send all templates ignoring options "--endoint", "--request", "--response" and "--error"
                }
                else if (string.IsNullOrEmpty(endpoint) == false)
                {
                    // Reached only with a non-empty endpoint; with --all-endpoints off and no
                    // endpoint, neither branch runs and the command exits without sending or
                    // printing anything.
                    await AddTemplatesForEndpoint(path, endpoint, request, response, error);
                }
            },
            pathOption,
            allEndpointsOption,
            endpointOption,
            requestOption,
            responseOption,
            errorOption);
            
            return templateAddCommand;
        }

        private Command TemplatesDeleteCommand()
        {
            // Required here, so the handler always gets an endpoint.
            var endpointOption = new Option<string>("--endpoint", OptionDescriptions.ENDPOINT_REMOVE) { IsRequired = true };
            var requestOption = new Option<bool>("--request", OptionDescriptions.REQUEST_REMOVE);
            var responseOption = new Option<bool>("--response", OptionDescriptions.RESPONSE_REMOVE);
            var errorOption = new Option<bool>("--error", OptionDescriptions.ERROR_REMOVE);

            var deleteCommand = new Command("remove", "Remove vendor templates from the middleware.");
            deleteCommand.Add(endpointOption);
            deleteCommand.Add(requestOption);
            deleteCommand.Add(responseOption);
            deleteCommand.Add(errorOption);

            // With no kind flag set, RemoveTemplatesForEndpoint makes no call.
            deleteCommand.SetHandler(async (string endpoint, bool request, bool response, bool error) =>
            {
                await RemoveTemplatesForEndpoint(endpoint, request, response, error);
            },
            endpointOption,
            requestOption,
            responseOption,
            errorOption);

            return deleteCommand;
        }

        private Command TemplatesGetCommand()
        {
            // Required here, so the handler always gets an endpoint.
            var endpointOption = new Option<string>("--endpoint", OptionDescriptions.ENDPOINT_GET) { IsRequired = true };
            var requestOption = new Option<bool>("--request", OptionDescriptions.REQUEST_GET);
            var responseOption = new Option<bool>("--response", OptionDescriptions.RESPONSE_GET);
            var errorOption = new Option<bool>("--error", OptionDescriptions.ERROR_GET);

            var getTemplateCommand = new Command("get", "Get vendor templates from the middleware.");
            getTemplateCommand.Add(endpointOption);
            getTemplateCommand.Add(requestOption);
            getTemplateCommand.Add(responseOption);
            getTemplateCommand.Add(errorOption);

            // With no kind flag set, GetTemplatesForEndpoint makes no call.
            getTemplateCommand.SetHandler(async (string endpoint, bool request, bool response, bool error) =>
            {
                await GetTemplatesForEndpoint(endpoint, request, response, error);
            },
            endpointOption,
            requestOption,
            responseOption,
            errorOption);

            return getTemplateCommand;
        }

        /// <summary>
        /// Path.GetFileName on each full directory path yields the folder name, which becomes the
        /// endpoint. The same --path, not the subdirectory, is the file argument for every call.
        /// Directory.GetDirectories throws if the path does not exist.
        /// </summary>
        private async Task AddAllTemplates(string path)
        {
            var dirs = Directory.GetDirectories(path).Select(Path.GetFileName);

            // With no subdirectories the loop is skipped and nothing is sent.
            if (dirs.Count() > 0)
            {
                // Example: a path with subfolders A and B gives six calls, A's request, response
                // and error, then B's.
                foreach (var endpoint in dirs)
                {
                    // Calls are awaited in sequence; an exception from any of them ends the loop
                    // and leaves later endpoints unsent.
                    await supplierTemplate.AddRequestTemplate(endpoint, path);
                    await supplierTemplate.AddResponseTemplate(endpoint, path);
                    await supplierTemplate.AddErrorResponseTemplate(endpoint, path);
                }
            }
        }

        /// <summary>
        /// Example: --endpoint X alone gives addAll = true and three calls. --endpoint X --error
        /// gives addAll = false and only the error call.
        /// </summary>
        private async Task AddTemplatesForEndpoint(string path, string endpoint, bool request, bool response, bool error)
        {
            // if --endpoint is defined, but neither request, response and either flags are defined, then add templates for all of them
            // if --endpoint is defined with one or few of flags defined, then add templates with respect to those flags
            bool addAll = !request && !response && !error;

            if (addAll || request == true)
            {
                await supplierTemplate.AddRequestTemplate(endpoint, path);
            }

            if (addAll || response == true)
            {
                await supplierTemplate.AddResponseTemplate(endpoint, path);
            }

            if (addAll || error == true)
            {
                await supplierTemplate.AddErrorResponseTemplate(endpoint, path);
            }
        }

        /// <summary>
        /// Unlike the add path there is no all-kinds default: with no flags nothing is deleted.
        /// Deletion runs request, then response, then error.
        /// </summary>
        private async Task RemoveTemplatesForEndpoint(string endpoint, bool request, bool response, bool error)
        {
            if (request == true)
                await supplierTemplate.DeleteRequestTemplate(endpoint);

            if (response == true)
                await supplierTemplate.DeleteResponseTemplate(endpoint);

            if (error == true)
                await supplierTemplate.DeleteErrorResponseTemplate(endpoint);
        }

        /// <summary>
        /// Same shape as removal: only the flagged kinds are fetched, in the order request,
        /// response, error.
        /// </summary>
        private async Task GetTemplatesForEndpoint(string endpoint, bool request, bool response, bool error)
        {
            if (request == true)
                await supplierTemplate.GetRequestTemplate(endpoint);

            if (response == true)
                await supplierTemplate.GetResponseTemplate(endpoint);

            if (error == true)
                await supplierTemplate.GetErrorResponseTemplate(endpoint);
        }
    }
}
