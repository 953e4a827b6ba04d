/*
 * Runs an endpoint's sandbox call on the middleware using a request file stored under
 * path/endpoint. The file's JSON is posted to the sandbox URL. On success the response either
 * replaces the response file in the same folder or, when properties are given, only the named
 * top-level properties are printed.
 */
using RequestMiddleware.Cli.Abstractions;
using System.Text.Json;
using RequestMiddleware.Cli.Configuration;
using RequestMiddleware.Cli.Configuration.Enums;
using System.Text.Json.Nodes;

namespace RequestMiddleware.Cli.Services;
public class SandboxService : ISandboxService
{
    public readonly IHttpRequestService httpRequestService;
    private readonly SupplierAuthCredentials authCredentials;
    private readonly string middlewareUrl;
    public SandboxService(IConfigurationService configuration, IHttpRequestService httpRequestService)
    {
        this.httpRequestService = httpRequestService;
        authCredentials = configuration.GetAuthCredentials();
        middlewareUrl = configuration.GetMiddlewareUrl();
    }

    public async Task SendSandboxRequest(string path, string endpoint, SandboxResponseProperties[]? properties = null)
    {
        string sendUrl = $"{middlewareUrl}/{authCredentials.Name}/endpoints/{endpoint}/sandbox";
        string errorMessage = $"Unable to get sendbox request for '{endpoint}'.";

        // Any exception, whether from file access, the HTTP call or JSON parsing, is reported with
        // the same error message.
        try
        {
            string reqFileUrl = Path.Combine(path, endpoint, FileNames.SANDBOX_REQUEST_FILE_NAME);
            if (!File.Exists(reqFileUrl))
            {
                ConsoleHelper.WriteError($"{errorMessage} Cannot locate the file {reqFileUrl}.");
                return;
            }
            var json = await File.ReadAllTextAsync(reqFileUrl);
            var result = await httpRequestService.SendPostRequest(sendUrl, json);
            if (result != null && result.IsSuccessStatusCode)
            {
                var content = await result.Content.ReadAsStringAsync();
                // A null or empty array both mean the full response is saved.
                if (properties == null || properties.Length == 0)
                {
                    await WriteIntoFile(path, endpoint, content);
                }
                else
                {
                    ShowPropertyValues(content, properties);
                }
            }
            else
            {
                ConsoleHelper.WriteError(errorMessage);
            }
        }
        catch
        {
            ConsoleHelper.WriteError(errorMessage);
        }
    }
    private async Task WriteIntoFile(string path, string endpoint, string content)
    {
        var responseFileUrl = Path.Combine(path, endpoint, FileNames.SANDBOX_RESPONSE_FILE_NAME);
        // Overwrites any existing response file; the folder exists because the request file was
        // found in it.
        await File.WriteAllTextAsync(responseFileUrl, content);
        ConsoleHelper.WriteSuccess($"'{endpoint}' sandbox response added in {responseFileUrl} file.");
    }
    private void ShowPropertyValues(string content, SandboxResponseProperties[] properties)
    {
        // Case-insensitive lookup lets an enum name match a JSON property whose casing differs.
        var node = JsonNode.Parse(content, new JsonNodeOptions { PropertyNameCaseInsensitive = true });
        foreach (var property in properties)
        {
            string propertyName = property.ToString();
            ConsoleHelper.WriteInfo(propertyName);
            JsonSerializerOptions opts = new() { WriteIndented = true };
            // A property missing from the response prints as null. A response that is not a JSON
            // object throws, and the caller's catch reports it.
            ConsoleHelper.WriteSuccess(JsonSerializer.Serialize(node[propertyName], opts));
        }
    }
}
