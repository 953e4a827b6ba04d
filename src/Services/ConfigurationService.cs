/*
 * Reads the CLI's settings from IConfiguration, scoped to the section named by the current
 * Environment value, and writes changes to the JSON settings file at configPath. SetEnvironment
 * updates both the file and the in-memory configuration, while SetAuthCredentials writes only the
 * file. The getters print an error and return an empty or false fallback when a key is missing.
 */
using RequestMiddleware.Cli.Abstractions;
using Microsoft.Extensions.Configuration;
using System.Text.Json;
using System.Text.Json.Nodes;
using RequestMiddleware.Cli.Configuration;
using RequestMiddleware.Cli.Configuration.Enums;

namespace RequestMiddleware.Cli.Services
{
    public class ConfigurationService : IConfigurationService
    {
        private readonly IConfiguration configuration;
        private readonly string configPath;
        public ConfigurationService(IConfiguration configuration, string configPath)
        {
            this.configuration = configuration;
            this.configPath = configPath;
        }

        public async Task SetEnvironment(CLIEnvironment environment)
        {
            // The whole file is parsed, edited and rewritten, so its other content is kept.
            var json = JsonNode.Parse(await File.ReadAllTextAsync(configPath));
            json["Environment"] = environment.ToString();
            if (!Helper.IsProduction(environment))
            {
                // Production and Integration are skipped, so GetEnvironmentJson never receives
                // them from here.
                AddQAConfigsJson(json, environment);
            }
            await File.WriteAllTextAsync(configPath, json.ToJsonString());
            // Updating the in-memory value lets later getters in the same run read the new
            // environment's section.
            configuration["Environment"] = environment.ToString();
        }

        public string GetEnvironment()
        {
            return configuration.GetSection("Environment").Value;
        }

        public async Task SetAuthCredentials(SupplierAuthCredentials supplier)
        {
            string env = GetEnvironment();
            // The three secrets are encrypted in place, so the caller's object holds ciphertext
            // afterwards.
            supplier.ClientSecret = AesHelper.Encrypt(supplier.ClientSecret);
            supplier.STAPIKey = AesHelper.Encrypt(supplier.STAPIKey);
            supplier.AccessToken = AesHelper.Encrypt(supplier.AccessToken);
            var json = JsonNode.Parse(await File.ReadAllTextAsync(configPath));
            // The current environment's object must already exist in the file, otherwise indexing
            // into it fails.
            json[env]["Supplier"] = JsonSerializer.SerializeToNode(supplier);
            await File.WriteAllTextAsync(configPath, json.ToJsonString());
        }

        public SupplierAuthCredentials GetAuthCredentials()
        {
            var model = configuration.GetSection(GetEnvironment()).GetSection("Supplier").Get<SupplierAuthCredentials>();
            if (model == null)
            {
                ConsoleHelper.WriteError("Unable to get supplier credentials");
            }
            // Callers never get null; a missing section yields an empty credentials object.
            return model ?? new SupplierAuthCredentials();
        }

        public string? GetMiddlewareUrl()
        {
            var middlewareUrl = configuration.GetSection(GetEnvironment()).GetValue<string>("MiddlewareUrl");
            if (middlewareUrl == null)
            {
                ConsoleHelper.WriteError("Unable to get middlware url");
                return "";
            }
            return middlewareUrl;
        }

        public string? GetAccessTokenUrl()
        {
            var accessTokenUrl = configuration.GetSection(GetEnvironment()).GetValue<string>("AccessTokenUrl");
            if (accessTokenUrl == null)
            {
                ConsoleHelper.WriteError("Unable to get accesstoken url");
                return "";
            }
            return accessTokenUrl;
        }

        public bool UseInternalUrl()
        {
            var useInternal = configuration.GetSection(GetEnvironment()).GetValue<string>("Internal");
            if (useInternal == null)
            {
                ConsoleHelper.WriteError("Unable to get Internal value");
                return false;
            }
            // bool.Parse accepts only true or false, ignoring case, and throws on any other text.
            return bool.Parse(useInternal);
        }

        public string? GetScope()
        {
            var scope = configuration.GetSection(GetEnvironment()).GetValue<string>("Scope");
            if (scope == null)
            {
                ConsoleHelper.WriteError("Unable to get scope");
                return "";
            }
            return scope;
        }

        private void AddQAConfigsJson(JsonNode? json, CLIEnvironment env)
        {
            string environmentKey = env.ToString();
            var section = configuration.GetSection(environmentKey);
            // Existence is checked against the loaded configuration, not the file, and an existing
            // section is never overwritten.
            if (!section.Exists())
            {
                json[environmentKey] = Helper.GetEnvironmentJson(env);
            }
        }
    }
}
