/*
 * Builds the "promote" command, whose eight options fill a ConfigurationPromotionModel that is
 * passed to the promotion service. The three scope flags bind directly to handler parameters. The
 * five endpoint options are gathered by a nested binder into one EndpointPromotionModel at
 * invocation time. The handler wraps that model in a one-item list before it awaits Promote.
 */
using System.CommandLine;
using System.CommandLine.Binding;
using System.CommandLine.Parsing;
using RequestMiddleware.Cli.Abstractions;
using RequestMiddleware.Cli.Models;

namespace RequestMiddleware.Cli.CommandBuilder;
public class PromotionConfigurationCommandBuilder
{
    private readonly IPromotionConfigurationService promotionConfigurationService;
    public PromotionConfigurationCommandBuilder(IPromotionConfigurationService service)
    {
        this.promotionConfigurationService = service;
    }

    public Command AddPromotionCommand()
    {
        var allConfigsOption = new Option<bool>("--all-configurations", OptionDescriptions.ALL_CONFIGURATIONS);
        var allTemplatesOption = new Option<bool>("--all-templates", OptionDescriptions.ALL_TEMPLATES);
        var vendorConfigOption = new Option<bool>("--vendor-configuration", OptionDescriptions.VENDOR_CONFIGURATION);

        var endpointOption = new Option<string>("--endpoint", OptionDescriptions.ENDPOINT);
        var includeEndpointOption = new Option<bool>("--include-endpoint", OptionDescriptions.INCLUDE_ENDPOINT);
        var includeRequestOption = new Option<bool>("--include-request", OptionDescriptions.INCLUDE_REQUEST);
        var includeResponseOption = new Option<bool>("--include-response", OptionDescriptions.INCLUDE_RESPONSE);
        var includeErrorOption = new Option<bool>("--include-error", OptionDescriptions.INCLUDE_ERROR);

        var command = new Command("promote");
        command.Add(allConfigsOption);
        command.Add(allTemplatesOption);
        command.Add(vendorConfigOption);
        command.Add(endpointOption);
        command.Add(includeEndpointOption);
        command.Add(includeRequestOption);
        command.Add(includeResponseOption);
        command.Add(includeErrorOption);

        // Handler parameters bind by position to the symbols listed after the lambda, so the three
        // bool options and the binder must stay in this order. Their types are inferred from those
        // symbols.
        command.SetHandler(
            async (includeAllConfigurations, includeAllTemplates, includeRootVendorConfiguration, endpoint) =>
            {
                // Endpoints always holds exactly one entry. When --endpoint is absent, that
                // entry's Name is null and its flags come from the include options.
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
    /// Combines the endpoint name option and four include flags into one model. This lets the
    /// handler stay within SetHandler's overloads while receiving a structured endpoint argument.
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
        /// Runs per invocation against the parsed result. An absent bool option reads as false, and
        /// an absent string option reads as null.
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
