using System.Text.Json.Nodes;
using Xunit;

namespace RequestMiddleware.Cli.Tests;

public class ConfigTests : CliTest
{
    [Fact]
    public void VendorConfig_IsAddedReadAndRemoved()
    {
        SignIn();

        Output("vendor-config", "basic-config", "--url", "https://vendor.example/api/");
        // basic-config is expected to put a Basic prefix, with its trailing space, into the first
        // value mapping of the stored JSON.
        Assert.Equal("Basic ", (string?)JsonNode.Parse(Output("vendor-config", "get"))!["Authentication"]!["ValueMappings"]![0]!["Prefix"]);

        // Adding again overwrites the stored config, so the checks below see only the OAuth2
        // values.
        Assert.Contains("Vendor configs have been successfully added.", Output("vendor-config", "oauth2code-config", "--url", "https://vendor.example/api/", "--inputkey", "AccessToken"));
        var stored = JsonNode.Parse(Output("vendor-config", "get"))!;
        Assert.Equal("https://vendor.example/api/", (string?)stored["BaseUrl"]);
        Assert.Equal("OAuth2AuthorizationCode", (string?)stored["Authentication"]!["Kind"]);
        Assert.Equal("AccessToken", (string?)stored["Authentication"]!["ValueMappings"]![0]!["InputKey"]);
        Assert.Equal("Bearer ", (string?)stored["Authentication"]!["ValueMappings"]![0]!["Prefix"]);

        Assert.Contains("Vendor configs have been successfully removed.", Output("vendor-config", "remove"));
        Assert.Contains("Unable to get vendor configs.", Output("vendor-config", "get"));
    }

    [Fact]
    public void RawVendorConfig_IsSentAsWritten()
    {
        SignIn();
        var file = WriteFile("vendor.json", """{"BaseUrl":"https://raw.example/"}""");

        Assert.Contains("Vendor configs have been successfully added.", Output("vendor-config", "--raw", file));
        // Trim drops a trailing newline from printing. Apart from that, the file's text must come
        // back exactly as written, with no reformatting.
        Assert.Equal("""{"BaseUrl":"https://raw.example/"}""", Output("vendor-config", "get").Trim());
    }

    [Fact]
    public void EndpointConfig_IsAddedReadAndRemoved()
    {
        SignIn();

        Assert.Contains("Endpoint config have been successfully added.", Output("endpoint-config", "add", "--endpoint", "orders", "--url", "https://vendor.example/orders"));
        Assert.Equal("https://vendor.example/orders", (string?)JsonNode.Parse(Output("endpoint-config", "get", "--endpoint", "orders"))!["url"]);

        Assert.Contains("Endpoint config have been successfully removed.", Output("endpoint-config", "remove", "--endpoint", "orders"));
        Assert.Contains("Unable to get endpoint", Output("endpoint-config", "get", "--endpoint", "orders"));
    }

    [Fact]
    public void EndpointConfigWithoutUrlOrRaw_IsNotSent()
    {
        SignIn();

        Assert.Contains("Either --url or --raw is required.", Output("endpoint-config", "add", "--endpoint", "orders"));
        // Shows that nothing was sent, because the store still has no config for orders.
        Assert.Contains("Unable to get endpoint", Output("endpoint-config", "get", "--endpoint", "orders"));
    }

    [Fact]
    public void VendorCredentials_AreSentFromOptionsOrFile()
    {
        SignIn();
        var file = WriteFile("credentials.json", """{"Observables":{"AuthenticationKind":"ApiKey"},"Secrets":{"ApiKey":"k"}}""");

        Assert.Contains("Vendor credentials have been successfully added.", Output("vendor-credentials", "basic",
            "--hosts", "https://a.example/", "--hosts", "https://b.example/", "--user", "u", "--password", "p"));
        Assert.Contains("Vendor credentials have been successfully added.", Output("vendor-credentials", "--raw", file));
    }

    [Fact]
    public void Promote_MovesAnEndpointConfigToProduction()
    {
        SignIn();
        Output("endpoint-config", "add", "--endpoint", "orders", "--url", "https://vendor.example/orders");

        Assert.Contains("Promotion request has been successfully accepted.", Output("promote", "--endpoint", "orders", "--include-endpoint"));

        // Production needs its own sign-in because the pair and token are stored per environment.
        // Promotion wrote the config under /production.
        Output("environment", "set", "Production");
        Output(AuthCredentials(Stub.ClientSecret, "--apikey", "key"));
        Assert.Contains("https://vendor.example/orders", Output("endpoint-config", "get", "--endpoint", "orders"));
    }

    [Fact]
    public void JsonFile_GivesOptionsThatTheCommandLineOverrides()
    {
        SignIn();
        var file = WriteFile("options.json", """{"endpoint":"orders","url":"https://json.example/"}""");

        Assert.Contains("Endpoint config have been successfully added.", Output("endpoint-config", "add", "--json", file));
        Assert.Contains("https://json.example/", Output("endpoint-config", "get", "--endpoint", "orders"));

        // Options typed on the command line override the same keys in the file, so typed.example
        // is stored.
        Output("endpoint-config", "add", "--json", file, "--url", "https://typed.example/");
        // Here get takes its endpoint from the file alone.
        Assert.Contains("https://typed.example/", Output("endpoint-config", "get", "--json", file));

        // A folder name with a space checks that a raw path given inside the JSON file is used as
        // written.
        var raw = WriteFile("my endpoints/orders.json", """{"url":"https://raw.example/"}""");
        Output("endpoint-config", "add", "--json", WriteFile("raw.json", $$"""{"endpoint":"orders","raw":"{{raw}}"}"""));
        Assert.Contains("https://raw.example/", Output("endpoint-config", "get", "--endpoint", "orders"));
    }

    [Fact]
    public void MissingJsonFile_IsReportedAndTheCommandDoesNotRun()
    {
        SignIn();

        Assert.Contains("File not found", Output("endpoint-config", "add", "--endpoint", "orders", "--url", "https://vendor.example/", "--json", Path.Combine(WorkDir, "none.json")));
        // The command did not run, so orders still has no config.
        Assert.Contains("Unable to get endpoint", Output("endpoint-config", "get", "--endpoint", "orders"));
    }
}
