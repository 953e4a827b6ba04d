/*
 * Picks, for one named endpoint, whether to promote the endpoint itself and its request, response
 * and error templates; all four flags default to false.
 */
namespace RequestMiddleware.Cli.Models;

public record EndpointPromotionModel
{
	public string Name { get; init; } = default!;

	public bool IncludeEndpoint { get; set; } = false;

	public bool IncludeRequestTemplate { get; set; } = false;

	public bool IncludeResponseTemplate { get; set; } = false;

	public bool IncludeErrorTemplate { get; set; } = false;
}
