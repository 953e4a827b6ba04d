/*
 * Assembles the request-middleware command tree and runs it against the process arguments. The
 * constructor wraps each domain service in its own sub-builder. Start asks each sub-builder for
 * its top-level command and adds the environment and auth-credentials commands built in this
 * class. It then applies the standard parser defaults and the JSON options, parses and invokes.
 * The two commands built here share the configuration service, which supplies the active
 * environment and stores the results.
 */
using System.CommandLine;
using RequestMiddleware.Cli.Abstractions;
using System.CommandLine.Builder;
using System.CommandLine.Parsing;
using RequestMiddleware.Cli.Configuration;
using RequestMiddleware.Cli.Configuration.Enums;

namespace RequestMiddleware.Cli.CommandBuilder;

public class CommandsBuilderService
{
    /// <summary>
    /// Kept as fields because the environment and auth-credentials handlers use them later, at
    /// invocation time, not during construction.
    /// </summary>
    private readonly IConfigurationService configurationService;
    private readonly IAuthService authService;

    /// <summary>
    /// Each sub-builder owns one service and yields one top-level command that Start adds to the
    /// root.
    /// </summary>
    private readonly SupplierCredentialsCommandBuilderService credentialsCommandsBuilder;
    private readonly SupplierConfigsCommandBuilderService configsCommandsBuilder;
    private readonly EndpointConfigsCommandBuilderService endpointCommandsBuilder;
    private readonly TemplateCommandsBuilderService templateCommandsBuilder;
    private readonly SandboxCommandBuilderService sandboxCommandsBuilder;
    private readonly PromotionConfigurationCommandBuilder promotionConfigurationCommandBuilder;
    public CommandsBuilderService(ISupplierConfigService supplierConfig, 
                                  IEndpointConfigService endpointConfig, 
                                  ISupplierCredentialsService supplierCredentials,
                                  ISupplierTemplateService supplierTemplate,
                                  IConfigurationService configurationService,
                                  ISandboxService sandboxService, 
                                  IAuthService authService,
                                  IPromotionConfigurationService promotionConfigurationService)
    {
        templateCommandsBuilder = new TemplateCommandsBuilderService(supplierTemplate);
        credentialsCommandsBuilder = new SupplierCredentialsCommandBuilderService(supplierCredentials);
        configsCommandsBuilder = new SupplierConfigsCommandBuilderService(supplierConfig);
        endpointCommandsBuilder = new EndpointConfigsCommandBuilderService(endpointConfig);
        sandboxCommandsBuilder = new SandboxCommandBuilderService(sandboxService);
        promotionConfigurationCommandBuilder = new PromotionConfigurationCommandBuilder(promotionConfigurationService);
        this.configurationService = configurationService;
        this.authService = authService;
    }

    /// <summary>
    /// Returns the exit code from invoking the parsed command. Parse errors, such as a missing
    /// required option, are reported by the defaults installed below and never reach a handler.
    /// </summary>
    public async Task<int> Start(string[] args)
    {
        var rootCommand = new RootCommand("request-middleware");
        rootCommand.AddCommand(AddEnvironmentCommand());
        rootCommand.AddCommand(AddAuthCredentialsCommand());
        rootCommand.AddCommand(configsCommandsBuilder.AddSupplierConfigCommand());
        rootCommand.AddCommand(endpointCommandsBuilder.AddEndpointConfigCommands());
        rootCommand.AddCommand(credentialsCommandsBuilder.AddSupplierCredentialsCommand());
        rootCommand.AddCommand(templateCommandsBuilder.AddTemplateCommands());
        rootCommand.AddCommand(sandboxCommandsBuilder.AddSandboxCommand());
        rootCommand.AddCommand(promotionConfigurationCommandBuilder.AddPromotionCommand());
        var commandLine = new CommandLineBuilder(rootCommand);
        // Installs help, version and parse-error reporting on the builder; this has to happen
        // before Build so these are part of the resulting parser.
        commandLine.UseDefaults();
        // Also applied to the same builder before Build, so its effect is part of the built
        // parser.
        JsonOptionsMiddleware.AddJsonOptions(commandLine);
        return await commandLine.Build().InvokeAsync(args);
    }
    private Command AddEnvironmentCommand()
    {
        var envCommand = new Command("environment", "Set and Get environment.");

        // Typed as the enum, so the parser rejects any value that is not a CLIEnvironment member
        // before the handler runs.
        var environment = new Argument<CLIEnvironment>("environment");
        var setEnvironment = new Command("set", "Set environment");
        setEnvironment.Add(environment);

        envCommand.Add(setEnvironment);
        
        var getEnvironment = new Command("get", "Get environment");

        // The argument object is passed again after the lambda as the value source that binds the
        // parsed enum to env.
        setEnvironment.SetHandler(async (CLIEnvironment env) => {
            await configurationService.SetEnvironment(env);
        }, environment);

        // Takes no input and prints whatever the configuration service currently reports.
        getEnvironment.SetHandler(() => {
            ConsoleHelper.WriteSuccess(configurationService.GetEnvironment());
        });
        envCommand.AddCommand(getEnvironment);
        return envCommand;
    }
    
    private Command AddAuthCredentialsCommand()
    {
        // The parser requires name, client id and client secret. The API key is optional here and
        // is checked only inside the handler.
        var nameOptions = new Option<string>("--name")
        {
            IsRequired = true
        };
        var clientIdOptions = new Option<string>("--clientId")
        {
            IsRequired = true
        };
        var clientSecretOptions = new Option<string>("--clientSecret")
        {
            IsRequired = true
        };
        var apiKeyOptions = new Option<string>("--apikey");
 
        var authCredentialCommand = new Command("auth-credentials", "Add vendor credentials to have access to middlware APIs.");
        
        authCredentialCommand.Add(nameOptions);
        authCredentialCommand.Add(clientIdOptions);
        authCredentialCommand.Add(clientSecretOptions);
        authCredentialCommand.Add(apiKeyOptions);

        authCredentialCommand.SetHandler(async (name, clientId, clientSecret, apiKey) => 
        {
            // The API key is mandatory only when the configured environment counts as production
            // and the internal URL is not in use. For example, production with UseInternalUrl
            // false and no --apikey stops here, before any token request.
            if (Helper.IsProduction(Helper.GetCLIEnvironment(configurationService.GetEnvironment())) 
                && !configurationService.UseInternalUrl() 
                && string.IsNullOrEmpty(apiKey))
            {
                ConsoleHelper.WriteError("--apiKey is required. Please provide value for it.");
                return;
            }

            // Credentials are verified by requesting a token first, so a bad id or secret leaves
            // the stored credentials untouched.
            var token = await authService.GetAccessToken(clientId, clientSecret);
            if (string.IsNullOrEmpty(token))
            {
                ConsoleHelper.WriteError($"Unable to verify clientid and clientsecret, please try again.");
                return;
            }

            // The fetched token is stored together with the id and secret it came from.
            await configurationService.SetAuthCredentials(new SupplierAuthCredentials
            {
                Name = name,
                ClientId = clientId,
                ClientSecret = clientSecret,
                STAPIKey = apiKey,
                AccessToken = token
            });
            ConsoleHelper.WriteSuccess($"Auth credentials have been successfully added");
        }, nameOptions, clientIdOptions, clientSecretOptions, apiKeyOptions);
        return authCredentialCommand;
    }
}
