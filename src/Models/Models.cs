/*
 * Plain records that hold supplier connection settings and credentials. Each supplier config pairs
 * a base URL with an authentication block whose Kind has a constant default and whose
 * ValueMappings array links authentication keys to output keys and types.
 * SupplierOAuth2Credentials pairs non-secret data (authentication kind, applicable hosts) with
 * OAuth2 secrets.
 */
using RequestMiddleware.Cli.Configuration;
using System;
using System.Text.Json.Serialization;

namespace RequestMiddleware.Cli.Models
{
    public record SupplierOAuth2Configs
    {
        public Uri BaseUrl { get; set; }
        /// <summary>
        /// Unlike the authorization-code variant below, this property has no initializer and starts
        /// null.
        /// </summary>
        public OAuth2Authentication Authentication { get; set; }
    }

    public record SupplierOAuth2CodeConfigs
    {
        public Uri BaseUrl { get; set; }
        /// <summary>
        /// Starts as a fresh instance whose Kind overrides OAuth2Authentication's default with the
        /// authorization-code constant; ValueMappings inside it is still null.
        /// </summary>
        public OAuth2Authentication Authentication { get; set; } = new OAuth2Authentication() { Kind = Constants.OAuth2AuthorizationCode };
    }
    
    public record OAuth2Authentication
    {
        public string Kind
        {
            get;set;
        } = Constants.OAuth2AuthenticationKind;
        /// <summary>
        /// default! only silences nullable warnings, so this array stays null until something
        /// assigns it.
        /// </summary>
        public OAuth2ValueMappings[] ValueMappings { get; set; } = default!;
    }

    public record OAuth2ValueMappings
    {
        public string AuthenticationKey { get; set; }

        public string InputKey { get; set; }

        public string OutputType { get; set; }

        public string OutputKey { get; set; }

        public string Prefix { get; set; }
    }

    public record SupplierApiKeyConfigs
    {
        public Uri BaseUrl { get; set; }
        public ApiKeyAuthentication Authentication { get; set; }
    }

    public record ApiKeyAuthentication
    {
        public string Kind { get; set; } = Constants.ApiKeyAuthenticationKind;
        public ApiKeyValueMappings[] ValueMappings { get; set; } = default!;
    }

    public record ApiKeyValueMappings
    {
        public string OutputType { get; set; }

        public string OutputKey { get; set; }

        public string AuthenticationKey { get; set; }
    }

    public record SupplierOAuth2Credentials
    {
        /// <summary>
        /// Both properties start null despite default!, so callers must set them before reading.
        /// </summary>
        public ObservableData Observables { get; set; } = default!;

        public OAuth2Values Secrets { get; set; } = default!;
    }

    public record ObservableData
    {
        public string AuthenticationKind { get; set; } = default!;

        public Uri[] ApplicableHosts { get; set; } = default!;
    }

    public record OAuth2Values
    {
        public Uri TokenEndpoint { get; set; }

        public string ClientId { get; set; }

        public string ClientSecret { get; set; }
    }
}
