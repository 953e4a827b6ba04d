/*
 * Top-level configuration that holds an environment name plus separate integration and production
 * settings. The constructor selects integration by default and creates default settings for both
 * environments.
 */
using RequestMiddleware.Cli.Configuration.Enums;
using System;

namespace RequestMiddleware.Cli.Configuration
{
    public record MiddlewareProductionConfig
    {
        public string? Environment { get; set; }
        public IntegrationConfigs Integration { get; set; }
        public ProductionConfigs Production { get; set; }
        public MiddlewareProductionConfig()
        {
            // The name is stored as the text of CLIEnvironment.Integration.
            Environment = CLIEnvironment.Integration.ToString();
            Integration = new IntegrationConfigs();
            Production = new ProductionConfigs();
        }
    }
}
