/*
 * Lets any command take its option values from a JSON file given with a global --json option.
 * AddJsonOptions registers the option and a middleware that runs before the command handler. When
 * --json is present, the middleware reads the file's top-level object. It then appends one
 * alias/value pair for each property that names an option of the invoked command not already
 * typed. The reparsed result replaces the context's ParseResult, so the handler binds from the
 * merged command line.
 */
using System.CommandLine;
using System.CommandLine.Builder;
using System.CommandLine.Invocation;
using System.CommandLine.IO;
using System.CommandLine.Parsing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RequestMiddleware.Cli.CommandBuilder;

public static class JsonOptionsMiddleware
{
    /// <summary>
    /// The same Option instance is registered and later looked up, because HasOption and
    /// GetValueForOption match by instance.
    /// </summary>
    private static Option<FileInfo> jsonOption = new Option<FileInfo>("--json", "Provide command parameters as a JSON file");

    public static CommandLineBuilder AddJsonOptions(this CommandLineBuilder commandLineBuilder)
    {
        // As a global option on the root command, --json is accepted after any subcommand.
        commandLineBuilder.Command.AddGlobalOption(jsonOption);
        commandLineBuilder.AddMiddleware(InvocationMiddleware);
        return commandLineBuilder;
    }

    private static async Task InvocationMiddleware(InvocationContext context, Func<InvocationContext, Task> next)
    {
        if (!context.ParseResult.HasOption(jsonOption))
        {
            // No JSON file provided.
            await next(context);
            return;
        }

        var file = context.ParseResult.GetValueForOption<FileInfo>(jsonOption);
        // Returning without calling next means the command handler does not run when the file is
        // missing.
        if (!file.Exists)
        {
            context.Console.Error.WriteLine($"File not found: {file.FullName}");
            return;
        }

        using var reader = file.OpenText();
        using var jsonReader = new JsonTextReader(reader);

        // A top-level array or scalar is rejected here, while malformed JSON makes ReadFrom throw
        // a JsonReaderException.
        if (JToken.ReadFrom(jsonReader) is not JObject rootObject)
        {
            context.Console.Error.WriteLine($"Invalid parameter json in file: {file.FullName}");
            return;
        }

        // ParseResult must be replaced before next runs, or the handler would bind the original
        // values.
        AddNewOptions(context, rootObject);

        await next(context);
    }

    /// <summary>
    /// Rebuilds the command line from the original tokens plus one "alias value" pair per
    /// matching JSON property, then reparses it.
    /// </summary>
    private static void AddNewOptions(InvocationContext context, JObject rootObject)
    {
        var linearCommand = new List<string>();
        var providedOptionAliases = new HashSet<string>();

        foreach (var token in context.ParseResult.Tokens)
        {
            if (token.Type == TokenType.Option)
            {
                providedOptionAliases.Add(token.Value);
            }

            linearCommand.Add(token.Value);
        }

        // Options whose aliases were typed are left out, so a command-line value wins over the
        // JSON. Keys are option names without the leading dashes and match JSON properties
        // case-sensitively.
        Dictionary<string, Option> nameOptionPair = context.ParseResult.CommandResult.Command.Options
            .Where(opt => !opt.Aliases.Intersect(providedOptionAliases).Any())
            .ToDictionary(opt => opt.Name, opt => opt);

        foreach (var property in rootObject.Properties())
        {
            var propName = property.Name;
            if (nameOptionPair.ContainsKey(propName))
            {
                var option = nameOptionPair[propName];
                // For example, the property "endpoint" maps to the option --endpoint and appends
                // "--endpoint" followed by the formatted value.
                linearCommand.Add(option.Aliases.First());
                linearCommand.Add(CliFormat(property));
            }
        }

        // The tokens are reparsed as they are, so values that contain spaces stay whole.
        context.ParseResult = context.Parser.Parse(linearCommand);
    }

    /// <summary>
    /// Numbers and booleans become invariant strings, for example 1.5 gives "1.5" and true gives
    /// "True". Null becomes an empty string, and arrays or objects throw.
    /// </summary>
    private static string CliFormat(JProperty property) => (property.Value.Type switch
    {
        JTokenType.Integer or JTokenType.Float or JTokenType.Boolean => property.Value.Value<string>(),
        JTokenType.String or JTokenType.Date or JTokenType.Guid or JTokenType.Uri or JTokenType.TimeSpan => property.Value.Value<string>() ?? "",
        JTokenType.Null => null,
        _ => throw new ArgumentException("Unsupported json")
    }) ?? string.Empty;
}
