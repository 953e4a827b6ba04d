/*
 * Builds the "sandbox" command, which binds two required string options and a list of
 * response-property enum values. It hands them to the sandbox service's SendSandboxRequest.
 */
using System.CommandLine;
using RequestMiddleware.Cli.Abstractions;
using RequestMiddleware.Cli.Configuration.Enums;

namespace RequestMiddleware.Cli.CommandBuilder;

public class SandboxCommandBuilderService
{
    private readonly ISandboxService sandboxService;

    public SandboxCommandBuilderService(ISandboxService sandboxService)
    {
        this.sandboxService = sandboxService;
    }

    public Command AddSandboxCommand()
    {
        Option<string> pathOption = new("--path", OptionDescriptions.SANDBOX_PATH)
        {
            IsRequired = true,
        };

        Option<string> endpointOption = new("--endpoint", "Specifies for which endpoint sends sandbox request.")
        {
            IsRequired = true
        };

        // The help text ends with the enum's member names joined by "|" inside angle brackets.
        // AllowMultipleArgumentsPerToken lets several values follow a single --properties.
        Option<SandboxResponseProperties[]> propertiesOption = new("--properties", OptionDescriptions.SANDBOX_PROPERTIES + $"<{string.Join('|', Enum.GetValues<SandboxResponseProperties>())}>")
        {
            AllowMultipleArgumentsPerToken = true,
        };

        var command = new Command("sandbox");
        command.Add(pathOption);
        command.Add(endpointOption);
        command.Add(propertiesOption);

        // Parameters bind by position to pathOption, endpointOption and propertiesOption.
        command.SetHandler(async (string path, string endpoint, SandboxResponseProperties[] properties) =>
        {
            await sandboxService.SendSandboxRequest(path, endpoint, properties);

        }, pathOption, endpointOption, propertiesOption);

        return command;
    }
}
