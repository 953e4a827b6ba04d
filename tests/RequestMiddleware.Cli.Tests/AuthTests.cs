using RequestMiddleware.Cli.Configuration;
using Xunit;

namespace RequestMiddleware.Cli.Tests;

public class AuthTests : CliTest
{
    [Fact]
    public void AcceptedPair_IsStoredForTheEnvironment()
    {
        StartStub();

        Assert.Contains("Auth credentials have been successfully added", Output(AuthCredentials(Stub.ClientSecret, "--apikey", "key")));

        var supplier = StoredConfig()["Integration"]!["Supplier"]!;
        Assert.Equal("acme", (string?)supplier["Name"]);
        Assert.Equal(Stub.ClientId, (string?)supplier["ClientId"]);
        Assert.Equal(Stub.ClientSecret, AesHelper.Decrypt((string)supplier["ClientSecret"]!));
        Assert.Equal("key", AesHelper.Decrypt((string)supplier["STAPIKey"]!));
        Assert.Equal(3, AesHelper.Decrypt((string)supplier["AccessToken"]!).Split('.').Length);
    }

    [Fact]
    public void RefusedPairOrMissingApiKey_IsReportedAndNothingIsStored()
    {
        StartStub();

        Assert.Contains("Unable to verify clientid and clientsecret", Output(AuthCredentials("wrong", "--apikey", "key")));
        Assert.Contains("--apiKey is required", Output(AuthCredentials(Stub.ClientSecret)));

        Assert.Equal("", (string?)StoredConfig()["Integration"]!["Supplier"]!["Name"]);
    }

    [Fact]
    public void InternalUrl_NeedsNoApiKey()
    {
        StartStub();
        // CliTest.Dispose clears every REQUESTMIDDLEWARE_ variable, so this setting lasts for this
        // test only.
        Environment.SetEnvironmentVariable("REQUESTMIDDLEWARE_Integration__Internal", "true");

        Assert.Contains("Auth credentials have been successfully added", Output(AuthCredentials(Stub.ClientSecret)));
    }

    [Fact]
    public void NoStoredCredentials_CallIsRefused()
    {
        var printed = Output("template", "get", "--endpoint", "orders", "--request");

        Assert.Contains(Constants.UNAUTHORIZED_ERROR, printed);
        Assert.Contains("Unable to get 'orders' request body", printed);

        // A config whose environment blocks are empty holds no pair either, so the call is refused
        // in the same way.
        File.WriteAllText(ConfigPath, """{"Environment":"Integration","Integration":{},"Production":{}}""");
        Assert.Contains(Constants.UNAUTHORIZED_ERROR, Output("vendor-config", "get"));
    }

    [Fact]
    public void ExpiredToken_IsReplacedFromTheStoredPair()
    {
        SignIn(tokenLifetimeSeconds: 2);
        Thread.Sleep(3000);

        Assert.Contains("Vendor configs have been successfully added.", Output("vendor-config", "basic-config", "--url", "https://vendor.example/"));
        Assert.Contains("https://vendor.example/", Output("vendor-config", "get"));
    }

    [Fact]
    public void RefusedToken_IsRenewedOnceAndTheCallGoesThrough()
    {
        SignIn();
        StartStub(); // a new signing key: the stored token is refused with 401

        Assert.Contains("Vendor configs have been successfully added.", Output("vendor-config", "basic-config", "--url", "https://vendor.example/"));
        Assert.Contains("https://vendor.example/", Output("vendor-config", "get"));
    }
}
