// Stand-in for a WooCommerce store's REST API v3: an in-memory store seeded from seed.json, serving
// the calls the connector's Client makes under /wc-api/v3/, over https on localhost.
// Settings: --Store:Key and --Store:Secret (the consumer key and secret every call must carry).
using System.Text.Json;
using System.Text.Json.Nodes;

var app = WebApplication.CreateBuilder(args).Build();
string key = app.Configuration["Store:Key"], secret = app.Configuration["Store:Secret"];
var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
string[] orderStatuses = { "pending", "processing", "on-hold", "completed", "cancelled", "refunded", "failed" };
var gate = new SemaphoreSlim(1);

static IResult Error(int status, string code, string message) =>
    Results.Json(new { errors = new[] { new { code, message } } }, statusCode: status);

// Every call is checked against the key and secret, and calls are served one at a time.
app.Use(async (context, next) =>
{
    var query = context.Request.Query;
    if (query["consumer_key"] != key || query["consumer_secret"] != secret)
    {
        await Error(401, "woocommerce_api_authentication_error", "Consumer key or secret is invalid").ExecuteAsync(context);
        return;
    }
    await gate.WaitAsync();
    try { await next(); } finally { gate.Release(); }
});

foreach (var (plural, singular) in new[] { ("customers", "customer"), ("products", "product"), ("orders", "order") })
{
    var items = data[plural].AsArray();
    JsonObject Find(int id) => items.FirstOrDefault(i => (int)i["id"] == id)?.AsObject();
    IResult One(JsonObject item, int status = 200) => Results.Json(new JsonObject { [singular] = item.DeepClone() }, statusCode: status);
    IResult NotFound() => Error(404, $"woocommerce_api_invalid_{singular}_id", $"Invalid {singular} ID");

    // Lists are paged by per_page, page and offset; orders filter by status, products by filter[sku].
    app.MapGet($"/wc-api/v3/{plural}", (HttpRequest request) =>
    {
        var query = request.Query;
        var found = items.ToList();
        foreach (var (parameter, field) in new[] { ("status", "status"), ("filter[sku]", "sku") })
            if (query.ContainsKey(parameter))
                found = found.Where(i => i[field]?.ToString() == query[parameter]).ToList();

        int perPage = int.TryParse(query["per_page"], out var p) && p > 0 ? p : 10;
        int skip = (int.TryParse(query["page"], out var page) && page > 1 ? (page - 1) * perPage : 0)
                   + (int.TryParse(query["offset"], out var offset) ? offset : 0);
        request.HttpContext.Response.Headers["X-WC-TotalPages"] = ((found.Count + perPage - 1) / perPage).ToString();
        return Results.Json(new JsonObject { [plural] = new JsonArray(found.Skip(skip).Take(perPage).Select(i => i.DeepClone()).ToArray()) });
    });

    app.MapGet($"/wc-api/v3/{plural}/{{id:int}}", (int id) => Find(id) is JsonObject item ? One(item) : NotFound());

    if (plural != "orders")
    {
        app.MapPost($"/wc-api/v3/{plural}", async (HttpRequest request) =>
        {
            if (await Body(request, singular) is not JsonObject body)
                return Error(400, $"woocommerce_api_missing_{singular}_data", $"No {singular} data specified to create {singular}");

            var item = new JsonObject { ["id"] = items.Select(i => (int)i["id"]).DefaultIfEmpty(0).Max() + 1 };
            if (plural == "customers")
            {
                var email = body["email"]?.ToString();
                if (string.IsNullOrEmpty(email))
                    return Error(400, "woocommerce_api_missing_customer_email", "Missing customer email");
                if (items.Any(i => string.Equals(i["email"]?.ToString(), email, StringComparison.OrdinalIgnoreCase)))
                    return Error(400, "woocommerce_api_customer_exists", "An account is already registered with your email address.");

                // A customer always has both address objects, empty until given.
                item["billing_address"] = new JsonObject();
                item["shipping_address"] = new JsonObject();
            }

            Merge(item, body);
            items.Add(item);
            return One(item, 201);
        });
    }

    // Changes only the fields the body holds; addresses and other objects field by field.
    app.MapPut($"/wc-api/v3/{plural}/{{id:int}}", async (int id, HttpRequest request) =>
    {
        if (Find(id) is not JsonObject item)
            return NotFound();
        if (await Body(request, singular) is not JsonObject body)
            return Error(400, $"woocommerce_api_missing_{singular}_data", $"No {singular} data specified to edit {singular}");
        if (plural == "orders" && body["status"] is JsonNode status && !orderStatuses.Contains(status.ToString()))
            return Error(400, "woocommerce_api_invalid_order_status", "Invalid order status");

        // A customer's username cannot be changed.
        if (plural == "customers")
            body.Remove("username");
        Merge(item, body);
        return One(item);
    });
}

app.MapFallback(() => Error(404, "woocommerce_api_no_route", "No route was found matching the URL and request method"));

app.Run();

// The object under the wrapper name ("customer", "product", "order"), or null.
static async Task<JsonObject> Body(HttpRequest request, string wrapper)
{
    try
    {
        return JsonNode.Parse(await new StreamReader(request.Body).ReadToEndAsync())?[wrapper] as JsonObject;
    }
    catch (JsonException)
    {
        return null;
    }
}

// Nulls, the id and the write-only password are not stored.
static void Merge(JsonObject target, JsonObject changes)
{
    foreach (var (name, value) in changes.ToList())
    {
        if (value == null || name == "id" || name == "password")
            continue;
        if (value is JsonObject child && target[name] is JsonObject existing)
            Merge(existing, child);
        else
            target[name] = value.DeepClone();
    }
}
