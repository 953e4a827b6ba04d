/*
 * Maps a token response's snake_case JSON fields access_token and token_type onto two string
 * properties.
 */
namespace RequestMiddleware.Cli.Models;

using System.Text.Json.Serialization;

public record AccessTokenModel
{
	[JsonPropertyName("access_token")]
	public string AccessToken { get; set; } = default!;

	[JsonPropertyName("token_type")]
	public string TokenType { get; set; } = default!;
}
