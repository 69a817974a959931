// Stand-in for the game's score server: keeps the uploaded names and scores in memory for the run and lists the best ten.
// It takes the game's requests through a proxy setting: run it with --urls http://127.0.0.1:PORT and the game with http_proxy set to that address.
var scores = new List<(string name, int score)>();
var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
var app = builder.Build();

app.MapPost("/knife/save_score.php", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    lock (scores) scores.Add((form["name"], int.Parse(form["score"])));
    return "";
});

// The kept pairs best first, at most ten, as "name;score;name;score".
app.MapPost("/knife/get_score.php", () =>
{
    lock (scores) return string.Join(";", scores.OrderByDescending(s => s.score).Take(10).Select(s => s.name + ";" + s.score));
});

app.Run();
