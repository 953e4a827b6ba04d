/*
 * Groups a supplier's base URL with its authentication settings, a kind plus an array of value
 * mappings.
 */
using RequestMiddleware.Cli.Configuration;

namespace RequestMiddleware.Cli.Models;

public record SupplierBasicConfigs
{
	public Uri BaseUrl { get; set; } = default!;

	public BasicAuthentication Authentication { get; set; } = default!;
}

public record BasicAuthentication
{
	/// <summary>
	/// Defaults to the shared basic authentication kind constant, so callers usually set only the
	/// mappings.
	/// </summary>
	public string Kind { get; set; } = Constants.BasicAuthenticationKind;

	/// <summary>
	/// Stays null until assigned, because default! only silences the nullable warning.
	/// </summary>
	public BasicValueMappings[] ValueMappings { get; set; } = default!;
}

public record BasicValueMappings
{
	public string OutputType { get; set; } = default!;

	public string OutputKey { get; set; } = default!;

	public string AuthenticationKey { get; set; } = default!;

	public string Prefix { get; set; } = default!;
}
