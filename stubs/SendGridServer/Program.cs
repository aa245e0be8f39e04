// Stand-in for SendGrid's mail server, which cannot be reached here. It answers what the SendGrid
// package calls, POST /v3/mail/send with the v3 JSON body: it keeps each message as a file in a
// folder, prints one line a message and answers 202 as SendGrid does; a body it cannot read gets 400.
// Start: dotnet run --project stubs/SendGridServer -- PORT [FOLDER]   (listens on 127.0.0.1:PORT)
using System.Text.Json;

var port = args.Length > 0 ? args[0] : "5090";
var slozka = Directory.CreateDirectory(args.Length > 1 ? args[1] : "mail").FullName;
var pocet = 0;
var builder = WebApplication.CreateBuilder();
builder.Logging.ClearProviders();
var app = builder.Build();

app.MapPost("/v3/mail/send", async (HttpRequest request) =>
{
    try
    {
        using var json = await JsonDocument.ParseAsync(request.Body);
        var mail = json.RootElement;
        var od = mail.GetProperty("from").GetProperty("email").GetString();
        var obsah = string.Join("\n\n", mail.GetProperty("content").EnumerateArray()
            .Select(c => c.GetProperty("type").GetString() + ":\n" + c.GetProperty("value").GetString()));
        foreach (var p in mail.GetProperty("personalizations").EnumerateArray())
        {
            var komu = string.Join(", ", p.GetProperty("to").EnumerateArray().Select(t => t.GetProperty("email").GetString()));
            var predmet = (p.TryGetProperty("subject", out var s) ? s : mail.GetProperty("subject")).GetString();
            var soubor = Path.Combine(slozka, $"{DateTime.UtcNow:yyyyMMdd-HHmmss}-{Interlocked.Increment(ref pocet)}.eml");
            await File.WriteAllTextAsync(soubor, $"From: {od}\nTo: {komu}\nSubject: {predmet}\n\n{obsah}\n");
            Console.WriteLine($"{od} -> {komu}: {predmet} ({soubor})");
        }
        return Results.StatusCode(202);
    }
    catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException)
    {
        return Results.BadRequest(new { errors = new[] { new { message = "The request body could not be read: " + e.Message } } });
    }
});

Console.WriteLine($"SendGrid stand-in on http://127.0.0.1:{port}, mail in {slozka}");
app.Run($"http://127.0.0.1:{port}");
