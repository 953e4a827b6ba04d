namespace RequestMiddleware.Cli.Configuration
{
    /// <summary>
    /// Names the CLI expects inside each endpoint's template folder. Renaming one changes which
    /// files are picked up.
    /// </summary>
    public static class FileNames
    {
        /// <summary>
        /// The csharp liquid template file for generating actual request message.
        /// </summary>
        public const string REQUEST_FILE_NAME = "Request.liquid";
        /// <summary>
        /// The csharp liquid template file for converting the response message to the common format.
        /// </summary>
        public const string RESPONSE_FILE_NAME = "Response.liquid";
        /// <summary>
        /// The csharp liquid template file for converting the error message to the common format.
        /// </summary>
        public const string ERROR_FILE_NAME = "Error.liquid";
        /// <summary>
        /// Some random sample values as data model
        /// from corresponding request operation interface.
        /// </summary>
        public const string SANDBOX_REQUEST_FILE_NAME = "Sandbox_Request.json";
        /// <summary>
        /// Some random sample values as vendor response from corresponding response operation interface.
        /// </summary>
        public const string SANDBOX_RESPONSE_FILE_NAME = "Sandbox_Response.json";
        /// <summary>
        /// Required if your endpoint requires error temlate, failing which, you can remove the folder from your working directory.
        /// The template at minimum should contain the format variables <c>{0}</c> for ErroCode and <c>{1}</c> for ErrorMessage in that order.
        /// </summary>
        public const string ERROR_FOLDER_NAME = "Error";
    }
}
