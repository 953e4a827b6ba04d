using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;
using RequestMiddleware.Cli.CommandBuilder;
using Xunit;

// Every test runs the CLI in this process, against one config file and one set of settings.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RequestMiddleware.Cli.Tests;

/// <summary>
/// Runs the CLI through its own entry point on a new config file beside it, and starts the
/// middleware stand-in for it.
/// </summary>
public abstract class CliTest : IDisposable
{
    /// <summary>
    /// One path shared by every test, beside the test binaries. The constructor deletes it so that
    /// each test starts with no stored settings.
    /// </summary>
    protected static readonly string ConfigPath = Path.Combine(AppContext.BaseDirectory, "request-middleware.config.json");
    protected readonly string WorkDir = Directory.CreateTempSubdirectory("cli-test").FullName;
    private readonly List<Stub> stubs = new();

    protected CliTest() => File.Delete(ConfigPath);

    protected static (int ExitCode, string Output) Run(params string[] args)
    {
        var output = new StringWriter();
        // The streams are saved before redirecting so the finally block restores them even if the
        // CLI throws. Both streams go to one writer, so error text appears in the same output.
        var (stdout, stderr) = (Console.Out, Console.Error);
        Console.SetOut(output);
        Console.SetError(output);
        try
        {
            // The entry point waits for the asynchronous Main and returns its exit code.
            var exitCode = (int)typeof(CommandsBuilderService).Assembly.EntryPoint!.Invoke(null, new object[] { args })!;
            return (exitCode, output.ToString());
        }
        finally
        {
            Console.SetOut(stdout);
            Console.SetError(stderr);
        }
    }

    protected static string Output(params string[] args) => Run(args).Output;

    protected static JsonNode StoredConfig() => JsonNode.Parse(File.ReadAllText(ConfigPath))!;

    protected string WriteFile(string relativePath, string content)
    {
        var path = Path.Combine(WorkDir, relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, content);
        return path;
    }

    protected static string[] AuthCredentials(string secret, params string[] more) =>
        new[] { "auth-credentials", "--name", "acme", "--clientId", Stub.ClientId, "--clientSecret", secret }.Concat(more).ToArray();

    /// <summary>Starts a stand-in, with a new signing key, and points the CLI at it.</summary>
    protected void StartStub(int tokenLifetimeSeconds = 3600) => stubs.Add(new Stub(tokenLifetimeSeconds));

    /// <summary>Starts a stand-in and stores the credentials it accepts for Integration.</summary>
    protected void SignIn(int tokenLifetimeSeconds = 3600)
    {
        StartStub(tokenLifetimeSeconds);
        Assert.Contains("Auth credentials have been successfully added", Output(AuthCredentials(Stub.ClientSecret, "--apikey", "key")));
    }

    public void Dispose()
    {
        stubs.ForEach(stub => stub.Dispose());
        foreach (var name in Environment.GetEnvironmentVariables().Keys.Cast<string>().Where(n => n.StartsWith("REQUESTMIDDLEWARE_")))
        {
            Environment.SetEnvironmentVariable(name, null);
        }
        Directory.Delete(WorkDir, true);
    }

    protected sealed class Stub : IDisposable
    {
        public const string ClientId = "vendor";
        public const string ClientSecret = "secret";
        private readonly Process process;

        public Stub(int tokenLifetimeSeconds)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var path = typeof(Stub).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "StubPath").Value!;
            process = Process.Start(new ProcessStartInfo("dotnet")
            {
                ArgumentList = { path, "--urls", $"http://127.0.0.1:{port}", $"--Clients:{ClientId}={ClientSecret}",
                    $"--TokenLifetimeSeconds={tokenLifetimeSeconds}", "--Logging:LogLevel:Default=Warning" }
            })!;
            // Polls every 100 ms until the port accepts a connection. The test fails after 60
            // seconds, or sooner if the process exits.
            var deadline = DateTime.UtcNow.AddSeconds(60);
            while (!Listening(port))
            {
                Assert.True(DateTime.UtcNow < deadline && !process.HasExited, "The middleware stand-in did not start.");
                Thread.Sleep(100);
            }
            foreach (var environment in new[] { "Integration", "Production" })
            {
                Environment.SetEnvironmentVariable($"REQUESTMIDDLEWARE_{environment}__MiddlewareUrl", $"http://127.0.0.1:{port}/{environment.ToLower()}");
                Environment.SetEnvironmentVariable($"REQUESTMIDDLEWARE_{environment}__AccessTokenUrl", $"http://127.0.0.1:{port}/connect/token");
            }
        }

        private static bool Listening(int port)
        {
            try
            {
                using var client = new TcpClient();
                client.Connect(IPAddress.Loopback, port);
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }
}
