using System.Text.Json.Nodes;
using Xunit;

namespace RequestMiddleware.Cli.Tests;

public class TemplateTests : CliTest
{
    [Fact]
    public void Template_IsAddedReadAndRemoved()
    {
        SignIn();
        WriteFile("orders/Request.liquid", "{{ order.id }}");

        // The double space matches the CLI's message exactly as printed, so Contains needs it.
        Assert.Contains("'orders' request body  successfully added", Output("template", "add", "--path", WorkDir, "--endpoint", "orders", "--request"));
        Assert.Contains("{{ order.id }}", Output("template", "get", "--endpoint", "orders", "--request"));

        Assert.Contains("'orders' request body  successfully removed", Output("template", "remove", "--endpoint", "orders", "--request"));
        Assert.Contains("Unable to get 'orders' request body", Output("template", "get", "--endpoint", "orders", "--request"));
    }

    [Fact]
    public void TemplateAddWithoutFlags_SendsAllThree()
    {
        SignIn();
        WriteFile("orders/Request.liquid", "request body");
        WriteFile("orders/Response.liquid", "response body");
        // The error template sits in a shared Error folder, not under the endpoint.
        WriteFile("Error/Error.liquid", "error {0} {1}");

        Output("template", "add", "--path", WorkDir, "--endpoint", "orders");

        var stored = Output("template", "get", "--endpoint", "orders", "--request", "--response", "--error");
        Assert.Contains("request body", stored);
        Assert.Contains("response body", stored);
        Assert.Contains("error {0} {1}", stored);
    }

    [Fact]
    public void TemplateAddAllEndpoints_SendsEachFolder()
    {
        SignIn();
        WriteFile("orders/Request.liquid", "orders request");
        WriteFile("users/Request.liquid", "users request");

        // --all-endpoints finds orders and users from the folders alone and sends each one's
        // request template.
        Output("template", "add", "--path", WorkDir, "--all-endpoints");

        Assert.Contains("orders request", Output("template", "get", "--endpoint", "orders", "--request"));
        Assert.Contains("users request", Output("template", "get", "--endpoint", "users", "--request"));
    }

    [Fact]
    public void MissingTemplateFile_IsReported()
    {
        SignIn();

        Assert.Contains("Unable to add 'orders' response body to middleware. Cannot locate the file",
            Output("template", "add", "--path", WorkDir, "--endpoint", "orders", "--response"));
    }

    private void AddSandboxRequest()
    {
        SignIn();
        WriteFile("orders/Request.liquid", "{{ order.id }}");
        WriteFile("orders/Sandbox_Request.json", """{"order":{"id":7}}""");
        Output("template", "add", "--path", WorkDir, "--endpoint", "orders", "--request");
    }

    [Fact]
    public void Sandbox_WritesTheAnswerBesideTheRequest()
    {
        AddSandboxRequest();

        Assert.Contains("'orders' sandbox response added", Output("sandbox", "--path", WorkDir, "--endpoint", "orders"));

        var answer = JsonNode.Parse(File.ReadAllText(Path.Combine(WorkDir, "orders", "Sandbox_Response.json")))!;
        Assert.Equal(7, (int)answer["SourceRequest"]!["order"]!["id"]!);
        Assert.Equal("{{ order.id }}", (string?)answer["RequestTemplate"]);
    }

    [Fact]
    public void SandboxProperties_ArePrintedAlone()
    {
        AddSandboxRequest();

        var printed = Output("sandbox", "--path", WorkDir, "--endpoint", "orders", "--properties", "SourceRequest");

        Assert.Contains("SourceRequest", printed);
        Assert.Contains("\"id\": 7", printed);
        // Only SourceRequest is printed, so the template text must be absent, and no file is
        // written.
        Assert.DoesNotContain("order.id", printed);
        Assert.False(File.Exists(Path.Combine(WorkDir, "orders", "Sandbox_Response.json")));
    }

    [Fact]
    public void SandboxWithoutRequestFile_IsReported()
    {
        SignIn();

        Assert.Contains("Unable to get sendbox request for 'orders'. Cannot locate the file",
            Output("sandbox", "--path", WorkDir, "--endpoint", "orders"));
    }
}
