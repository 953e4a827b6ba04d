/*
 * Builds the "vendor-config" command tree, where every path ends in a call to the supplier config
 * service. The root command forwards the text of a --raw JSON file to AddSupplierConfigs. Four
 * subcommands instead build a typed config from options with defaults, serialize it with
 * System.Text.Json, and pass that string to the same method. The "get" and "remove" subcommands
 * take no options and call the matching service methods directly. The option instances are created
 * per subcommand, so their lambdas bind only their own symbols.
 */
using System;
using System.CommandLine;
using System.Text.Json;
using RequestMiddleware.Cli.Abstractions;
using RequestMiddleware.Cli.Configuration;
using RequestMiddleware.Cli.Models;

namespace RequestMiddleware.Cli.CommandBuilder;

public class SupplierConfigsCommandBuilderService
{
    private readonly ISupplierConfigService supplierConfig;

    public SupplierConfigsCommandBuilderService(ISupplierConfigService supplierConfig)
    {
        this.supplierConfig = supplierConfig;
    }

    public Command AddSupplierConfigCommand()
    {
        var command = new Command("vendor-config", "Add vendor configs");

        var rawOption = new Option<FileInfo?>("--raw", "Provide the json file url where vendor configs are stored.");
        command.AddOption(rawOption);

        // Without --raw, raw is null and the root command does nothing.
        command.SetHandler(async (FileInfo? raw) =>
        {
            if (raw is null)
                return;

            // On failure the handler stops before contacting the service. The message passed in is
            // handed to the helper.
            var (json, success) = await Helper.TryReadFromFile(raw.FullName, "Unable to add vendor configs.");
            if (!success)
                return;

            await supplierConfig.AddSupplierConfigs(json);
        }, rawOption);

        command.AddCommand(AddSupplierBasicCommand());
        command.AddCommand(AddSupplierOAuth2Command());
        command.AddCommand(AddSupplierApiKeyCommand());
        command.AddCommand(AddSupplierOAuth2CodeCommand());
        command.AddCommand(VendorConfigGetCommand());
        command.AddCommand(VendorConfigRemoveCommand());

        return command;
    }

    /// <summary>
    /// Only --url is required; the other options fall back to values suited to a Basic
    /// Authorization header.
    /// </summary>
    private Command AddSupplierBasicCommand()
    {
        var urlOption = new Option<Uri>("--url") { IsRequired = true };

        var headersOption = new Option<string>("--outputType", () => "Header");

        var bodyOption = new Option<string>("--outputKey", () => "Authorization");

        var authKeyOption = new Option<string>("--authkey", () => "AuthorizationValue");

        var prefixOption = new Option<string>("--prefix", () => "Basic ");

        var command = new Command("basic-config", "Add vendor basic configs");

        command.Add(urlOption);
        command.Add(headersOption);
        command.Add(bodyOption);
        command.Add(authKeyOption);
        command.Add(prefixOption);

        // Binding is positional: the symbol list after the lambda, not the Add order, fixes which
        // option fills each parameter. Here authKeyOption fills authkey and bodyOption
        // (--outputKey) fills outputKey, so reordering either list swaps values.
        command.SetHandler(
            async (Uri url, string outputType, string authkey, string outputKey, string prefix) =>
            {
                var model = new SupplierBasicConfigs
                {
                    BaseUrl = url,
                    Authentication = new BasicAuthentication
                    {
                        ValueMappings = new[] { new BasicValueMappings { OutputType = outputType, OutputKey = outputKey, AuthenticationKey = authkey, Prefix = prefix } }
                    }
                };

                // The serialized model goes through the same AddSupplierConfigs entry point as the
                // file contents from --raw.
                await this.supplierConfig.AddSupplierConfigs(JsonSerializer.Serialize(model));
            },
            urlOption, headersOption, authKeyOption, bodyOption, prefixOption);

        return command;
    }

    /// <summary>
    /// OAuth2 adds --inputkey to the Basic set. Both keys default to "Token", and the prefix
    /// defaults to "Bearer ".
    /// </summary>
    private Command AddSupplierOAuth2Command()
    {
        var urlOption = new Option<Uri>("--url") { IsRequired = true };

        var outputTypeOption = new Option<string>("--outputType", () => "Header");

        var outputKeyOption = new Option<string>("--outputKey", () => "Authorization");

        var inputKeyOption = new Option<string>("--inputkey", () => "Token");

        var authKeyOption = new Option<string>("--authkey", () => "Token");

        // The trailing space in "Bearer " is part of the default prefix, as in "Basic ".
        var prefixOption = new Option<string>("--prefix", () => "Bearer ");

        var command = new Command("oauth2-config", "Add vendor oAuth2 configs");

        command.Add(urlOption);
        command.Add(outputTypeOption);
        command.Add(outputKeyOption);
        command.Add(inputKeyOption);
        command.Add(authKeyOption);
        command.Add(prefixOption);

        // Here the symbol order matches the Add order, so each parameter takes the option of the
        // same name.
        command.SetHandler(
            async (Uri url, string outputType, string outputKey, string inputKey, string authkey, string prefix) =>
            {
                var model = new SupplierOAuth2Configs
                {
                    BaseUrl = url,
                    Authentication = new OAuth2Authentication
                    {
                        ValueMappings = new[] { new OAuth2ValueMappings { OutputType = outputType, OutputKey = outputKey, InputKey = inputKey, AuthenticationKey = authkey, Prefix = prefix } }
                    }
                };

                await this.supplierConfig.AddSupplierConfigs(JsonSerializer.Serialize(model));
            },
            urlOption, outputTypeOption, outputKeyOption, inputKeyOption, authKeyOption, prefixOption);

        return command;
    }

    /// <summary>
    /// There is no prefix for API keys. The key is written under the X-API-KEY header name by
    /// default.
    /// </summary>
    private Command AddSupplierApiKeyCommand()
    {
        var urlOption = new Option<Uri>("--url") { IsRequired = true };

        var outputTypeOption = new Option<string>("--outputType", () => "Header");

        var authKeyOption = new Option<string>("--authkey", () => "ApiKey");

        var outputKeyOption = new Option<string>("--outputKey", () => "X-API-KEY");

        var command = new Command("apiKey-config", "Add vendor ApiKey configs");

        command.Add(urlOption);
        command.Add(outputTypeOption);
        command.Add(authKeyOption);
        command.Add(outputKeyOption);

        // The symbol order differs from the Add order, with authKeyOption second, to match the
        // lambda's parameter order.
        command.SetHandler(
            async (Uri url, string authkey, string outputType, string outputkey) =>
            {
                var model = new SupplierApiKeyConfigs
                {
                    BaseUrl = url,
                    Authentication = new ApiKeyAuthentication
                    {
                        ValueMappings = new[] { new ApiKeyValueMappings { OutputType = outputType, OutputKey = outputkey, AuthenticationKey = string.IsNullOrEmpty(authkey)? "" : authkey } }
                    }
                };

                await this.supplierConfig.AddSupplierConfigs(JsonSerializer.Serialize(model));
            },
            urlOption, authKeyOption, outputTypeOption, outputKeyOption);

        return command;
    }

    /// <summary>
    /// Uses the same options, defaults and OAuth2Authentication mappings as oauth2-config; only the
    /// outer model type and the authorization-code Kind differ.
    /// </summary>
    private Command AddSupplierOAuth2CodeCommand()
    {
        var urlOption = new Option<Uri>("--url") { IsRequired = true };

        var outputTypeOption = new Option<string>("--outputType", () => "Header");

        var outputKeyOption = new Option<string>("--outputKey", () => "Authorization");

        var inputKeyOption = new Option<string>("--inputkey", () => "Token");

        var authKeyOption = new Option<string>("--authkey", () => "Token");

        var prefixOption = new Option<string>("--prefix", () => "Bearer ");

        var command = new Command("oauth2code-config", "Add vendor oAuth2 code configs");

        command.Add(urlOption);
        command.Add(outputTypeOption);
        command.Add(outputKeyOption);
        command.Add(inputKeyOption);
        command.Add(authKeyOption);
        command.Add(prefixOption);

        command.SetHandler(
            async (Uri url, string outputType, string outputKey, string inputKey, string authkey, string prefix) =>
            {
                var model = new SupplierOAuth2CodeConfigs
                {
                    BaseUrl = url,
                    Authentication = new OAuth2Authentication
                    {
                        Kind = Constants.OAuth2AuthorizationCode,
                        ValueMappings = new[] { new OAuth2ValueMappings { OutputType = outputType, OutputKey = outputKey, InputKey = inputKey, AuthenticationKey = authkey, Prefix = prefix } }
                    }
                };

                await this.supplierConfig.AddSupplierConfigs(JsonSerializer.Serialize(model));
            },
            urlOption, outputTypeOption, outputKeyOption, inputKeyOption, authKeyOption, prefixOption);

        return command;
    }

    /// <summary>
    /// The subcommand has no options, and its handler only awaits the service's GetSupplierConfigs.
    /// </summary>
    private Command VendorConfigGetCommand()
    {
        var command = new Command("get", "get vendor configs");

        command.SetHandler(async () => await this.supplierConfig.GetSupplierConfigs());

        return command;
    }

    private Command VendorConfigRemoveCommand()
    {
        var command = new Command("remove", "remove vendor configs");

        // Calls RemoveSupplierConfigs with no arguments, so no single config is selected from the
        // command line.
        command.SetHandler(async () => await this.supplierConfig.RemoveSupplierConfigs());

        return command;
    }
}
