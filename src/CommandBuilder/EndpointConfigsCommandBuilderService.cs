/*
 * Builds the endpoint-config command with add, get and remove subcommands. Each subcommand takes a
 * required --endpoint value and hands it to the endpoint config service. Add turns either a JSON
 * file or a single URL into the config payload before storing it. Get and remove pass the endpoint
 * name straight through.
 */
using System.CommandLine;
using RequestMiddleware.Cli.Abstractions;

namespace RequestMiddleware.Cli.CommandBuilder;

public class EndpointConfigsCommandBuilderService
{
    private readonly IEndpointConfigService endpointConfig;

    public EndpointConfigsCommandBuilderService(IEndpointConfigService endpointConfig) => this.endpointConfig = endpointConfig;
    public Command AddEndpointConfigCommands()
    {
        var endpointCommand = new Command("endpoint-config");
        endpointCommand.AddCommand(EndpointConfigAddCommand());
        endpointCommand.AddCommand(EndpointConfigGetCommand());
        endpointCommand.AddCommand(EndpointConfigRemoveCommand());

        return endpointCommand;
    }
    private Command EndpointConfigAddCommand()
    {
        var endpointOption = new Option<string>("--endpoint") { IsRequired = true };
        var urlOption = new Option<Uri>("--url");
        // The parser treats --url and --raw as optional; the handler requires at least one of
        // them.
        var rawOption = new Option<FileInfo>("--raw", "Provide the json file url where endpoint configs are stored.");

        var configCommand = new Command("add", "Add endpoint config");
        configCommand.Add(endpointOption);
        configCommand.Add(urlOption);
        configCommand.Add(rawOption);

        configCommand.SetHandler(async (string endpoint, Uri url, FileInfo raw) => {
         
            var endpointConfigData = "";
            // A file given with --raw takes precedence even if --url is also set, and its text is
            // stored unchanged.
            if(raw != null)
            {
                var (content, isSuccess) = await Helper.TryReadFromFile(raw.FullName, "Unable to add endpoint configs.");
                // On a failed read the handler returns without calling the service; the message
                // for that case is handed to the helper above.
                if(!isSuccess){
                    return;
                }
                endpointConfigData = content;
            }
            else
            {
                // Reached only when no file was given, so a missing URL means neither source is
                // present.
                if (url == null)
                {
                    ConsoleHelper.WriteError("Either --url or --raw is required.");
                    return;
                }
                endpointConfigData = System.Text.Json.JsonSerializer.Serialize(new
                {
                    url = url.ToString()
                });
            }
            await endpointConfig.AddEndpointConfig(endpoint, endpointConfigData);
        }, endpointOption, urlOption, rawOption);

        return configCommand;
    }
    private Command EndpointConfigGetCommand()
    {
        var endpointOption = new Option<string>("--endpoint") { IsRequired = true };

        var getCommand = new Command("get", "get endpoint config");
        getCommand.Add(endpointOption);

        // The handler only awaits the service; it writes no output of its own.
        getCommand.SetHandler(async (string endpoint) =>
        {
            await endpointConfig.GetEndpointConfig(endpoint);
        }, endpointOption);
        return getCommand;
    }
    private Command EndpointConfigRemoveCommand()
    {
        var endpointOption = new Option<string>("--endpoint") { IsRequired = true };          

        var removeCommand = new Command("remove", "remove endpoint config");
        removeCommand.Add(endpointOption);

        // Like get, this forwards just the endpoint name and reports nothing itself.
        removeCommand.SetHandler(async (string endpoint) => {
            await endpointConfig.RemoveEndpointConfig(endpoint);
        }, endpointOption);
        return removeCommand;
    }
}
