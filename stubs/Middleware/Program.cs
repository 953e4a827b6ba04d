// Stand-in for the request middleware service and its token server, for running and testing the
// CLI on this machine. It keeps what it is sent in memory and answers only the routes the CLI calls;
// rendering templates and calling vendors are the real service's work and are left out.
// Start it on 127.0.0.1 only, for example:
//   dotnet run --project stubs/Middleware -- --urls http://127.0.0.1:5080 --Clients:vendor=secret --TokenLifetimeSeconds 3600
using System.Collections.Concurrent;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.IdentityModel.Tokens;

// Issues HMAC-signed JWTs to a client_credentials form whose client_id and client_secret match a
// Clients entry, and checks that token on every other call. Bodies PUT under /{env}/{supplier} go
// into one dictionary keyed by request path, so GET, DELETE, sandbox and promotion find them by
// rebuilding that path. The three JSON routes refuse bodies that do not parse. Sandbox answers
// with the stored pieces of one endpoint plus the posted request, and promotion copies the
// selected keys from {env} to production.
var app = WebApplication.Create(args);

// The signing key is made anew at each start, so tokens of an earlier run are refused.
var signingKey = new SymmetricSecurityKey(RandomNumberGenerator.GetBytes(32));
var lifetime = TimeSpan.FromSeconds(app.Configuration.GetValue("TokenLifetimeSeconds", 3600));
var clients = app.Configuration.GetSection("Clients");
var tokenHandler = new JwtSecurityTokenHandler();
var validation = new TokenValidationParameters
{
    IssuerSigningKey = signingKey,
    ValidateIssuer = false,
    ValidateAudience = false,
    ClockSkew = TimeSpan.Zero
};
// Keyed by the request path, for example /integration/acme/endpoints/orders/config.
var store = new ConcurrentDictionary<string, string>();

app.MapPost("/connect/token", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    string? clientId = form["client_id"], clientSecret = form["client_secret"];
    if (form["grant_type"] != "client_credentials" || string.IsNullOrEmpty(clientId)
        || string.IsNullOrEmpty(clientSecret) || clients[clientId] != clientSecret)
    {
        return Results.Unauthorized();
    }
    var token = tokenHandler.CreateEncodedJwt(new SecurityTokenDescriptor
    {
        Subject = new System.Security.Claims.ClaimsIdentity([new("client_id", clientId)]),
        Expires = DateTime.UtcNow + lifetime,
        SigningCredentials = new SigningCredentials(signingKey, SecurityAlgorithms.HmacSha256)
    });
    return Results.Json(new { access_token = token, token_type = "Bearer" });
});

// Every other route needs a bearer token issued by this run that has not expired.
app.Use(async (context, next) =>
{
    var header = context.Request.Headers.Authorization.ToString();
    if (context.Request.Path != "/connect/token"
        && !(header.StartsWith("Bearer ") && (await tokenHandler.ValidateTokenAsync(header["Bearer ".Length..], validation)).IsValid))
    {
        context.Response.StatusCode = StatusCodes.Status401Unauthorized;
        return;
    }
    await next(context);
});

var vendor = app.MapGroup("/{env}/{supplier}");
foreach (var (route, isJson) in new[]
{
    ("config", true),
    ("credentials", true),
    ("endpoints/{endpoint}/config", true),
    ("endpoints/{endpoint}/request-template", false),
    ("endpoints/{endpoint}/response-template", false),
    ("endpoints/{endpoint}/error-response-template", false)
})
{
    vendor.MapPut(route, async (HttpRequest request) =>
    {
        var body = await new StreamReader(request.Body).ReadToEndAsync();
        if (isJson && !TryParse(body, out _))
        {
            return Results.BadRequest();
        }
        store[request.Path] = body;
        return Results.Ok();
    });
    if (route == "credentials")
    {
        continue;
    }
    vendor.MapGet(route, (HttpRequest request) => store.TryGetValue(request.Path, out var body)
        ? Results.Text(body, isJson ? "application/json" : "text/plain")
        : Results.NotFound());
    vendor.MapDelete(route, (HttpRequest request) => store.TryRemove(request.Path, out _) ? Results.Ok() : Results.NotFound());
}

vendor.MapPost("endpoints/{endpoint}/sandbox", async (HttpRequest request, string env, string supplier, string endpoint) =>
{
    var root = $"/{env}/{supplier}";
    var endpointRoot = $"{root}/endpoints/{endpoint}";
    if (!store.ContainsKey(endpointRoot + "/request-template"))
    {
        return Results.NotFound();
    }
    if (!TryParse(await new StreamReader(request.Body).ReadToEndAsync(), out var sourceRequest))
    {
        return Results.BadRequest();
    }
    JsonNode? Stored(string key, bool isJson) => !store.TryGetValue(key, out var value) ? null
        : isJson ? JsonNode.Parse(value) : JsonValue.Create(value);
    return Results.Json(new JsonObject
    {
        ["VendorConfig"] = Stored(root + "/config", true),
        ["EndpointConfig"] = Stored(endpointRoot + "/config", true),
        ["RequestTemplate"] = Stored(endpointRoot + "/request-template", false),
        ["ResponseTemplate"] = Stored(endpointRoot + "/response-template", false),
        ["ErrorResponseTemplate"] = Stored(endpointRoot + "/error-response-template", false),
        ["SourceRequest"] = sourceRequest
    });
});

// Copies what the model selects from {env} into production.
vendor.MapPost("promotion", (Promotion model, string env, string supplier) =>
{
    var root = $"/{env}/{supplier}/";
    foreach (var (key, value) in store.Where(item => item.Key.StartsWith(root)).ToList())
    {
        var item = key[root.Length..].Split('/');
        var endpoint = model.Endpoints.FirstOrDefault(e => item.Length == 3 && e.Name == item[1]);
        var promoted = item switch
        {
            ["config"] => model.IncludeRootVendorConfiguration,
            ["endpoints", _, "config"] => model.IncludeAllConfigurations || endpoint?.IncludeEndpoint == true,
            ["endpoints", _, "request-template"] => model.IncludeAllTemplates || endpoint?.IncludeRequestTemplate == true,
            ["endpoints", _, "response-template"] => model.IncludeAllTemplates || endpoint?.IncludeResponseTemplate == true,
            ["endpoints", _, "error-response-template"] => model.IncludeAllTemplates || endpoint?.IncludeErrorTemplate == true,
            _ => false
        };
        if (promoted)
        {
            store[$"/production/{supplier}/{string.Join('/', item)}"] = value;
        }
    }
    return Results.Ok();
});

app.Run();

static bool TryParse(string text, out JsonNode? node)
{
    try
    {
        node = JsonNode.Parse(text);
        return true;
    }
    catch (JsonException)
    {
        node = null;
        return false;
    }
}

record Promotion(bool IncludeAllTemplates, bool IncludeAllConfigurations, bool IncludeRootVendorConfiguration, List<EndpointPromotion> Endpoints);

record EndpointPromotion(string? Name, bool IncludeEndpoint, bool IncludeRequestTemplate, bool IncludeResponseTemplate, bool IncludeErrorTemplate);
