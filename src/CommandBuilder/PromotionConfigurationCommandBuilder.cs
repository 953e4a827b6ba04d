using System.CommandLine;
using System.CommandLine.Binding;
using System.CommandLine.Parsing;
using RequestMiddleware.Cli.Abstractions;
using RequestMiddleware.Cli.Models;

namespace RequestMiddleware.Cli.CommandBuilder;
/// <summary>
/// Builds the "promote" command, which moves configurations and templates from Integration to
/// Production.
/// </summary>
public class PromotionConfigurationCommandBuilder
{
    private readonly IPromotionConfigurationService promotionConfigurationService;
    public PromotionConfigurationCommandBuilder(IPromotionConfigurationService service)
    {
        this.promotionConfigurationService = service;
    }

    public Command AddPromotionCommand()
    {
        var allConfigsOption = new Option<bool>("--all-configurations", "If true will move all endpoints' configuration from Integration to Production.");
        var allTemplatesOption = new Option<bool>("--all-templates", "If true will move all endpoints' request/response/error templates from Integration to Production.");
        var vendorConfigOption = new Option<bool>("--vendor-configuration", "If true will move vendor configuration from Integration to Production.");

        // Without --include-endpoint, --include-request, --include-response or --include-error, a
        // named endpoint has nothing selected to move.
        var endpointOption = new Option<string>("--endpoint", "Specifies which <endpoint>'s configuration and templates to move from Integration to Production.");
        var includeEndpointOption = new Option<bool>("--include-endpoint", "If true will move specified <endpoint>'s configuration from Integration to Production.");
        var includeRequestOption = new Option<bool>("--include-request", "If true will move specified <endpoint>'s request template from Integration to Production.");
        var includeResponseOption = new Option<bool>("--include-response", "If true will move specified <endpoint>'s response template from Integration to Production.");
        var includeErrorOption = new Option<bool>("--include-error", "If true will move specified <endpoint>'s error template from Integration to Production.");

        var command = new Command("promote");
        command.Add(allConfigsOption);
        command.Add(allTemplatesOption);
        command.Add(vendorConfigOption);
        command.Add(endpointOption);
        command.Add(includeEndpointOption);
        command.Add(includeRequestOption);
        command.Add(includeResponseOption);
        command.Add(includeErrorOption);

        // Handler parameters bind by position, so their order must match the option arguments
        // passed after the lambda.
        command.SetHandler(
            async (includeAllConfigurations, includeAllTemplates, includeRootVendorConfiguration, endpoint) =>
            {
                var model = new ConfigurationPromotionModel()
                {
                    IncludeAllTemplates = includeAllTemplates,
                    IncludeAllConfigurations = includeAllConfigurations,
                    IncludeRootVendorConfiguration = includeRootVendorConfiguration,
                    Endpoints = new List<EndpointPromotionModel>() { endpoint }
                };

                await promotionConfigurationService.Promote(model);
            },
            allConfigsOption,
            allTemplatesOption,
            vendorConfigOption,
            new EndpointPromotionBinder(endpointOption, includeEndpointOption, includeRequestOption, includeResponseOption, includeErrorOption)
        );

        return command;
    }

    /// <summary>
    /// Collects the five endpoint-related options into one model, since the handler overload takes
    /// a limited number of bound values.
    /// </summary>
    private class EndpointPromotionBinder : BinderBase<EndpointPromotionModel>
    {
        private readonly Option<string> endpointNameOption;
        private readonly Option<bool> includeEndpointOption;
        private readonly Option<bool> includeRequestTemplateOption;
        private readonly Option<bool> includeResponseTemplateOption;
        private readonly Option<bool> includeErrorTemplateOption;

        public EndpointPromotionBinder(Option<string> nameOption, Option<bool> includeEndpoint, Option<bool> includeRequestTemplate, Option<bool> includeResponseTemplate, Option<bool> includeErrorTemplate)
        {
            this.endpointNameOption = nameOption;
            this.includeEndpointOption = includeEndpoint;
            this.includeRequestTemplateOption = includeRequestTemplate;
            this.includeResponseTemplateOption = includeResponseTemplate;
            this.includeErrorTemplateOption = includeErrorTemplate;
        }
        /// <summary>
        /// Unset bool options read as false and an unset --endpoint reads as null.
        /// </summary>
        protected override EndpointPromotionModel GetBoundValue(BindingContext bindingContext) =>
            new EndpointPromotionModel()
            {
                Name = bindingContext.ParseResult.GetValueForOption<string>(this.endpointNameOption),
                IncludeEndpoint = bindingContext.ParseResult.GetValueForOption<bool>(this.includeEndpointOption),
                IncludeRequestTemplate = bindingContext.ParseResult.GetValueForOption<bool>(this.includeRequestTemplateOption),
                IncludeResponseTemplate = bindingContext.ParseResult.GetValueForOption<bool>(this.includeResponseTemplateOption),
                IncludeErrorTemplate = bindingContext.ParseResult.GetValueForOption<bool>(this.includeErrorTemplateOption),
            };
    }
}
