/*
 * Ensures a JSON configuration file exists beside the executable, then builds a generic host whose
 * configuration layers environment variables over that file. It registers the HTTP client and the
 * application services, resolves CommandsBuilderService, and returns the value of its Start call
 * as the process exit code.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;
using RequestMiddleware.Cli.CommandBuilder;
using RequestMiddleware.Cli.Services;
using System.Text.Json;
using System;
using System.IO;
using System.Threading.Tasks;
using RequestMiddleware.Cli.Abstractions;
using RequestMiddleware.Cli.Configuration;

internal class Program
{
private static async Task<int> Main(string[] args)
    {
        var builder = Host.CreateDefaultBuilder();
        var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
        var configFileName = "request-middleware.config.json";
        var configFilePath = Path.Combine(baseDirectory, configFileName);
        // A default file is written from a new MiddlewareProductionConfig only when absent, so an
        // existing file is kept; the file is added with optional: false, so it must exist before
        // Build.
        if (!File.Exists(configFilePath))
        {
            await File.WriteAllTextAsync(configFilePath, JsonSerializer.Serialize(new MiddlewareProductionConfig()));
        }

        builder.ConfigureAppConfiguration((context, builder) =>
        {
            // Environment variables are added after the file, so a variable with the
            // REQUESTMIDDLEWARE_ prefix overrides the matching file key.
            builder.SetBasePath(baseDirectory)
                .AddJsonFile(configFileName, optional: false)
                .AddEnvironmentVariables(prefix: "REQUESTMIDDLEWARE_");
        });

        builder.ConfigureServices((hostContext, services) =>
        {
            services.AddHttpClient();
            // Removes every registered handler-builder filter, including those AddHttpClient
            // added, so none of them wraps created clients' handlers.
            services.RemoveAll<Microsoft.Extensions.Http.IHttpMessageHandlerBuilderFilter>(); 
            services.AddTransient<IHttpRequestService, HttpRequestService>();
            services.AddTransient<IAuthService, AuthService>();
            services.AddTransient<IConfigurationService>(c =>
            {
                // Passes ConfigurationService the same file path the host loaded.
                return new ConfigurationService(hostContext.Configuration, configFilePath);
            });
            services.AddTransient<ISupplierConfigService, SupplierConfigService>();
            services.AddTransient<IEndpointConfigService, EndpointConfigService>();
            services.AddTransient<ISupplierCredentialsService, SupplierCredentialsService>();
            services.AddTransient<ISupplierTemplateService, SupplierTemplateService>();
            services.AddTransient<ISandboxService, SandboxService>();
            services.AddTransient<IPromotionConfigurationService, PromotionConfigurationService>();
            services.AddTransient<CommandsBuilderService>();
        })
       .UseConsoleLifetime();

        var host = builder.Build();

        // The host is built but never run, so the command's result alone decides the exit code.
        var commandsBuilderService = host.Services.GetRequiredService<CommandsBuilderService>();
        return await commandsBuilderService.Start(args);
    }
}
