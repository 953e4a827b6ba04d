/*
 * Builds the System.CommandLine command for sending vendor credentials, either as the unchanged
 * text of a JSON file named by --raw or from typed options on one of four subcommands. Each
 * subcommand binds its required options, fills a credentials object whose Observables carry an
 * authentication kind and the applicable hosts and whose Secrets carry the secret values, and
 * serializes it. Both paths end in the same injected ISupplierCredentialsService, which is the
 * builder's only state.
 */
using RequestMiddleware.Cli.Configuration;
using RequestMiddleware.Cli.Abstractions;
using RequestMiddleware.Cli.Models;
using System.CommandLine;
using System.Text.Json;

namespace RequestMiddleware.Cli.CommandBuilder
{
    /// <summary>
    /// Builds the "vendor-credentials" command tree. Each subcommand serializes one credentials
    /// model to JSON and passes it to the same AddSupplierCredentials call that the raw-file path
    /// uses.
    /// </summary>
    public class SupplierCredentialsCommandBuilderService
    {
        /// <summary>
        /// The single sink for every handler in this builder, the root command's and each
        /// subcommand's.
        /// </summary>
        private readonly ISupplierCredentialsService supplierCredentials;

        public SupplierCredentialsCommandBuilderService(ISupplierCredentialsService supplierCredentials)
        {
            this.supplierCredentials = supplierCredentials;
        }

        /// <summary>
        /// Returns the root command with its --raw handler and four subcommands attached; --raw is
        /// optional, so the root can be invoked without it.
        /// </summary>
        public Command AddSupplierCredentialsCommand()
        {
            var credentialsCommand = new Command("vendor-credentials", "Add vendor credentials for middleware to have access to vendor APIs.");
            var credentialsOption = new Option<FileInfo>("--raw", "Provide the json file url where vendor credentials are stored.");
            credentialsCommand.AddOption(credentialsOption);

            credentialsCommand.SetHandler(async (raw) =>
            {
                // Without --raw the option binds null and the handler returns before reading or
                // sending anything.
                if (raw == null) return;

                // Reads the file by its full path; the deconstructed tuple gives the text and
                // whether the read succeeded.
                var (content, isSuccess) = await Helper.TryReadFromFile(raw.FullName, $"Unable to add vendor credentials.");

                // Nothing is sent for a file that can't be read.
                if (isSuccess == false) return;

                // The file text goes out as read; this code does no JSON parsing or checking.
                await supplierCredentials.AddSupplierCredentials(content);
            }, credentialsOption);

            // Each Add...Command call creates fresh Option instances, so no option object is
            // shared between subcommands even where names repeat.
            credentialsCommand.AddCommand(AddOAuth2Command());
            credentialsCommand.AddCommand(AddApiKeyCommand());
            credentialsCommand.AddCommand(AddBasicAuthCommand());
            credentialsCommand.AddCommand(AddOAuth2CodeCommand());
            return credentialsCommand;
        }

        /// <summary>
        /// All three options are required, so System.CommandLine rejects an invocation missing any
        /// of them before the handler runs.
        /// </summary>
        private Command AddBasicAuthCommand()
        {
            // An array option takes several values, giving one Uri per value after --hosts.
            var hostsOption = new Option<Uri[]>("--hosts") { IsRequired = true };
            var user = new Option<string>("--user") { IsRequired = true };
            var password = new Option<string>("--password") { IsRequired = true };
            var basicAuthCommand = new Command("basic", "Add vendor Basic authentication credentials.");
            basicAuthCommand.Add(hostsOption);
            basicAuthCommand.Add(user);
            basicAuthCommand.Add(password);

            // Handler parameters bind by position to the options listed after the lambda, so
            // hosts, user and password must stay in the same order in both places.
            basicAuthCommand.SetHandler(async (Uri[] hosts, string user, string password) =>
            {
                // The sent JSON nests the kind and hosts under Observables and the user name and
                // password under Secrets.
                var basic = new SupplierBasicCredentials
                {
                    Observables = new ObservableData
                    {
                        AuthenticationKind = Constants.BasicAuthenticationKind,
                        ApplicableHosts = hosts
                    },
                    Secrets = new BasicValues
                    {
                        User = user,
                        Password = password
                    }
                };

                // Serialized with default JsonSerializer options, then sent as text.
                await supplierCredentials.AddSupplierCredentials(JsonSerializer.Serialize(basic));
            },
            hostsOption,
            user,
            password);

            return basicAuthCommand;
        }

        /// <summary>
        /// Same pattern as basic with one secret; the option is spelled --apiKey in mixed case.
        /// </summary>
        private Command AddApiKeyCommand()
        {
            var hostsOption = new Option<Uri[]>("--hosts") { IsRequired = true };
            var apiKeyOption = new Option<string>("--apiKey") { IsRequired = true };
            var apiKeyCommand = new Command("apiKey", "Add vendor ApiKey credential.");
            apiKeyCommand.Add(hostsOption);
            apiKeyCommand.Add(apiKeyOption);

            // Binding order hosts then apiKey matches the option list after the lambda.
            apiKeyCommand.SetHandler(async (Uri[] hosts, string apiKey) =>
            {
                var apiKeyValue = new SupplierApikeyCredentials
                {
                    Observables = new ObservableData
                    {
                        AuthenticationKind = Constants.ApiKeyAuthenticationKind,
                        ApplicableHosts = hosts
                    },
                    Secrets = new ApiKeyValues
                    {
                        ApiKey = apiKey
                    }
                };

                await supplierCredentials.AddSupplierCredentials(JsonSerializer.Serialize(apiKeyValue));
            },
            hostsOption,
            apiKeyOption);

            return apiKeyCommand;
        }

        /// <summary>
        /// Four required options: hosts, a token endpoint parsed as a Uri, and a client id and
        /// secret.
        /// </summary>
        private Command AddOAuth2Command()
        {
            var hostsOption = new Option<Uri[]>("--hosts") { IsRequired = true };
            var tokenOption = new Option<Uri>("--tokenEndpoint") { IsRequired = true };
            var clientIdOption = new Option<string>("--clientId") { IsRequired = true };
            var clientSecretOption = new Option<string>("--clientSecret") { IsRequired = true };
            var oauth2Command = new Command("oauth2", "Add vendor OAuth2 credentials.");
            oauth2Command.Add(hostsOption);
            oauth2Command.Add(tokenOption);
            oauth2Command.Add(clientIdOption);
            oauth2Command.Add(clientSecretOption);

            // Parameters bind by position to hostsOption, tokenOption, clientIdOption and
            // clientSecretOption.
            oauth2Command.SetHandler(async (Uri[] hosts, Uri token, string clientId, string clientSecret) =>
            {
                // The token endpoint goes into Secrets beside the client id and secret, not into
                // Observables.
                var oauth2 = new SupplierOAuth2Credentials
                {
                    Observables = new ObservableData
                    {
                        AuthenticationKind = Constants.OAuth2AuthenticationKind,
                        ApplicableHosts = hosts
                    },
                    Secrets = new OAuth2Values
                    {
                        TokenEndpoint = token,
                        ClientId = clientId,
                        ClientSecret = clientSecret
                    }
                };

                await supplierCredentials.AddSupplierCredentials(JsonSerializer.Serialize(oauth2));
            },
            hostsOption,
            tokenOption,
            clientIdOption,
            clientSecretOption);

            return oauth2Command;
        }

        /// <summary>
        /// Same options and model type as oauth2; the AuthenticationKind constant is the only
        /// difference in the JSON it sends.
        /// </summary>
        private Command AddOAuth2CodeCommand()
        {
            var hostsOption = new Option<Uri[]>("--hosts") { IsRequired = true };
            var tokenOption = new Option<Uri>("--tokenEndpoint") { IsRequired = true };
            var clientIdOption = new Option<string>("--clientId") { IsRequired = true };
            var clientSecretOption = new Option<string>("--clientSecret") { IsRequired = true };
            // The local name repeats the one in AddOAuth2Command, but this builds a separate
            // command named oauth2-code.
            var oauth2Command = new Command("oauth2-code", "Add vendor OAuth2 Code credentials.");
            oauth2Command.Add(hostsOption);
            oauth2Command.Add(tokenOption);
            oauth2Command.Add(clientIdOption);
            oauth2Command.Add(clientSecretOption);

            oauth2Command.SetHandler(async (Uri[] hosts, Uri token, string clientId, string clientSecret) =>
            {
                // SupplierOAuth2Credentials is reused here, with OAuth2AuthorizationCode as its
                // kind.
                var oauth2 = new SupplierOAuth2Credentials
                {
                    Observables = new ObservableData
                    {
                        AuthenticationKind = Constants.OAuth2AuthorizationCode,
                        ApplicableHosts = hosts
                    },
                    Secrets = new OAuth2Values
                    {
                        TokenEndpoint = token,
                        ClientId = clientId,
                        ClientSecret = clientSecret
                    }
                };

                await supplierCredentials.AddSupplierCredentials(JsonSerializer.Serialize(oauth2));
            },
            hostsOption,
            tokenOption,
            clientIdOption,
            clientSecretOption);

            return oauth2Command;
        }
    }
}
