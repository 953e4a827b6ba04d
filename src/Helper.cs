/*
 * Provides lookups for the CLI environment enum, plus a file reader. IsProduction decides whether
 * an environment counts as production. GetEnvironmentJson supplies default settings for the test
 * environments. GetCLIEnvironment turns the stored name back into the enum.
 */
using RequestMiddleware.Cli.Configuration;
using RequestMiddleware.Cli.Configuration.Enums;
using System;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace RequestMiddleware.Cli;
public static class Helper
{
    public static bool IsProduction(CLIEnvironment env)
    {
        switch (env)
        {
            case CLIEnvironment.Production:
            case CLIEnvironment.Integration:
                return true;
            default:
                return false;
        }
    }

    public static JsonNode? GetEnvironmentJson(CLIEnvironment env)
    {
        switch (env)
        {
            case CLIEnvironment.QA:
                return JsonSerializer.SerializeToNode(new QAConfigs());
            case CLIEnvironment.Stage:
                return JsonSerializer.SerializeToNode(new StageConfigs());
            case CLIEnvironment.Partners:
                return JsonSerializer.SerializeToNode(new PartnersConfigs());
            default:
                // Reached for any value that has no default settings class, including Production
                // and Integration.
                throw new SwitchExpressionException(env);
        }
    }

    public static CLIEnvironment GetCLIEnvironment(string? environment)
    {
        // A name that fails to parse, including null, leaves model at the enum's default value.
        _ = Enum.TryParse(environment, out CLIEnvironment model);
        return model;
    }

    public static async Task<(string Value, bool HasValue)> TryReadFromFile(string fileUrl, string errorMessage)
    {
        if (!File.Exists(fileUrl))
        {
            ConsoleHelper.WriteError($"{errorMessage} Cannot locate the file: {fileUrl}.");
            // Callers check HasValue; the error has already been printed.
            return ("", false);
        }
        var fileContent = await File.ReadAllTextAsync(fileUrl);
        return (fileContent, true);
    }
}
