/*
 * Uploads, prints and deletes three kinds of per-endpoint template held by the middleware:
 * request, response and error response. Each public method builds the template URL from `GetUrl`
 * plus a fixed suffix and, for uploads, a local file path. It then delegates to one of three
 * private helpers that make the HTTP call and write the console output. The label constant passed
 * as `fileName` appears only in console messages. The base address and credential name are read
 * once in the constructor.
 */
using RequestMiddleware.Cli.Abstractions;
using RequestMiddleware.Cli.Configuration;

namespace RequestMiddleware.Cli.Services;

public class SupplierTemplateService : ISupplierTemplateService
{
    private readonly IHttpRequestService httpRequestService;
    private readonly SupplierAuthCredentials supplierCredentials;
    private readonly string middlewareUrl;

    public SupplierTemplateService(IHttpRequestService httpRequestService, IConfigurationService configuration)
    {
        this.httpRequestService = httpRequestService;
        this.supplierCredentials = configuration.GetAuthCredentials();
        this.middlewareUrl = configuration.GetMiddlewareUrl();
    }

    #region Request Template
    public async Task AddRequestTemplate(string endpoint, string fileUrl)
    {
        var url = this.GetUrl(endpoint) + "/request-template";
        // With root folder `F` and endpoint `E`, the file read is `F/E/<request file name>`, so
        // each endpoint keeps its own subfolder under the given root.
        var path = Path.Combine(fileUrl, endpoint, FileNames.REQUEST_FILE_NAME);
        await this.AddTemplateData(url, endpoint, path, Constants.REQUEST);
    }
    public async Task GetRequestTemplate(string endpoint)
    {
        var url = GetUrl(endpoint) + "/request-template";
        await this.GetTemplateData(url, endpoint, Constants.REQUEST);
    }
    public async Task DeleteRequestTemplate(string endpoint)
    {
        var url = GetUrl(endpoint) + "/request-template";
        await this.DeleteTemplateData(url, endpoint, Constants.REQUEST);
    }
    #endregion 

    #region Response Template
    public async Task AddResponseTemplate(string endpoint, string fileUrl)
    {
        var url = this.GetUrl(endpoint) + "/response-template";
        var path = Path.Combine(fileUrl, endpoint, FileNames.RESPONSE_FILE_NAME);
        await this.AddTemplateData(url, endpoint, path, Constants.RESPONSE);
    }
    public async Task GetResponseTemplate(string endpoint)
    {
        var url = this.GetUrl(endpoint) + "/response-template";
        await this.GetTemplateData(url, endpoint, Constants.RESPONSE);
    }

    public async Task DeleteResponseTemplate(string endpoint)
    {
        var url = this.GetUrl(endpoint) + "/response-template";
        await this.DeleteTemplateData(url, endpoint, Constants.RESPONSE);
    }
    #endregion 

    #region Error Template

    public async Task AddErrorResponseTemplate(string endpoint, string fileUrl)
    {
        var url = this.GetUrl(endpoint) + "/error-response-template";
        // Unlike the request and response paths, this path does not include the endpoint. The same
        // local error file is uploaded whichever endpoint is named; the endpoint only selects the
        // target URL.
        var path = Path.Combine(fileUrl, FileNames.ERROR_FOLDER_NAME, FileNames.ERROR_FILE_NAME);
        await this.AddTemplateData(url, endpoint, path, Constants.ERROR);
    }
    public async Task GetErrorResponseTemplate(string endpoint)
    {
        var url = this.GetUrl(endpoint) + "/error-response-template";
        await this.GetTemplateData(url, endpoint, Constants.ERROR);
    }
    public async Task DeleteErrorResponseTemplate(string endpoint)
    {
        var url = this.GetUrl(endpoint) + "/error-response-template";
        await this.DeleteTemplateData(url, endpoint, Constants.ERROR);
    }
    #endregion

    #region private methods

    private async Task AddTemplateData(string url, string endpoint, string fileUrl, string fileName)
    {
        // The message is built up front because three failure paths share it: a failed file read
        // (it is handed to the reader), a PUT that returns false, and any exception thrown while
        // reading or sending.
        var errorMessage = $"Unable to add '{endpoint}' {fileName} body to middleware.";
        try
        {
            var (body, isSuccess) = await Helper.TryReadFromFile(fileUrl, errorMessage);
            if (!isSuccess)
            {
                // Nothing is written here when reading fails; the error message was already handed
                // to the reader.
                return;
            }
            // Templates are sent as plain text rather than JSON, and the file content is passed as
            // the body without parsing.
            var hasAdded = await this.httpRequestService.SendPutRequest(url, body, "text/plain");
            if (hasAdded)
            {
                ConsoleHelper.WriteSuccess($"'{endpoint}' {fileName} body  successfully added to middleware.");
                return;
            }
            ConsoleHelper.WriteError(errorMessage);
        }
        catch
        {
            ConsoleHelper.WriteError(errorMessage);
        }
    }

    private async Task GetTemplateData(string url, string endpoint, string fileName)
    {
        var response = await this.httpRequestService.SendGetRequest(url);
        if (response != null && response.IsSuccessStatusCode)
        {
            var content = await response.Content.ReadAsStringAsync();
            ConsoleHelper.WriteInfo($"'{endpoint}' {fileName} body.");
            ConsoleHelper.WriteSuccess(content);
            return;
        }
        ConsoleHelper.WriteError($"Unable to get '{endpoint}' {fileName} body from middleware.");
    }

    private async Task DeleteTemplateData(string url, string endpoint, string fileName)
    {
        var hasRemoved = await this.httpRequestService.SendDeleteRequest(url);
        if (hasRemoved)
        {
            ConsoleHelper.WriteSuccess($"'{endpoint}' {fileName} body  successfully removed from middleware.");
            return;
        }
        ConsoleHelper.WriteError($"Unable to remove '{endpoint}' {fileName} body from middleware.");
    }

    private string GetUrl(string endpoint)
    {
        // For base `M`, name `N` and endpoint `E`, this gives `M/N/endpoints/E`. Each public
        // method appends `/request-template`, `/response-template` or `/error-response-template`.
        return $"{this.middlewareUrl}/{this.supplierCredentials.Name}/endpoints/{endpoint}";
    } 
    #endregion
}
