/*
 * Selects what a configuration promotion carries; every flag defaults to false.
 */
namespace RequestMiddleware.Cli.Models;

public record ConfigurationPromotionModel
{
	public bool IncludeAllTemplates { get; init; } = false;

	public bool IncludeAllConfigurations { get; init; } = false;

	/// <summary>
	/// Starts as an empty list rather than null.
	/// </summary>
	public ICollection<EndpointPromotionModel> Endpoints { get; init; } = new List<EndpointPromotionModel>();

	public bool IncludeRootVendorConfiguration { get; init; } = false;
}
