using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.Mvc.Testing.Handlers;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using ObviLor.Models;
using Xunit;

namespace ObviLor.Tests
{
    // Testy sdílejí jednu aplikaci a jednu databázi, proto běží jeden po druhém.
    [CollectionDefinition("app")]
    public class AplikaceKolekce : ICollectionFixture<Aplikace> { }

    /// <summary>
    /// The real app through Program and Startup on a test database that it drops and migrates,
    /// with a mail listener on 127.0.0.1 that SENDGRID_HOST points at.
    /// </summary>
    public class Aplikace : WebApplicationFactory<Program>
    {
        public const string AdminEmail = "admin@obvilor.example", AdminHeslo = "admin123";
        public static readonly Guid AdminId = new Guid("0a0a0a0a-0000-0000-0000-000000000001");
        public const string Pripojeni = "Host=localhost;Database=obvilor_test;Username=postgres;Password=postgres";
        private readonly List<JsonElement> Maily = new List<JsonElement>();
        private readonly HttpListener posta = new HttpListener();

        public Aplikace()
        {
            var volny = new TcpListener(IPAddress.Loopback, 0);
            volny.Start();
            var port = ((IPEndPoint)volny.LocalEndpoint).Port;
            volny.Stop();
            posta.Prefixes.Add($"http://127.0.0.1:{port}/");
            posta.Start();
            _ = Prijimej();
            Environment.SetEnvironmentVariable("SENDGRID_HOST", $"http://127.0.0.1:{port}");
            // Jako při startu aplikace, dřív než testy samy sáhnou do databáze.
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
            using var db = Db();
            db.Database.EnsureDeleted();
            db.Database.Migrate();
        }

        protected override void ConfigureWebHost(IWebHostBuilder builder) =>
            builder.ConfigureAppConfiguration(c => c.AddInMemoryCollection(
                new Dictionary<string, string> { ["ConnectionStrings:ZalberelConnection"] = Pripojeni }));

        private async Task Prijimej()
        {
            while (true)
            {
                var k = await posta.GetContextAsync();
                var mail = JsonDocument.Parse(k.Request.InputStream).RootElement.Clone();
                lock (Maily) Maily.Add(mail);
                k.Response.StatusCode = 202;
                k.Response.Close();
            }
        }

        /// <summary>
        /// The last mail that the listener got for this address; throws when there is none.
        /// </summary>
        public JsonElement MailPro(string email)
        {
            lock (Maily)
                return Maily.Last(m => m.GetProperty("personalizations")[0].GetProperty("to")[0].GetProperty("email").GetString() == email);
        }

        public ZalberelDbContext Db() =>
            new ZalberelDbContext(new DbContextOptionsBuilder<ZalberelDbContext>().UseNpgsql(Pripojeni).Options);

        /// <summary>
        /// A new account made through UserManager, as the app makes them, with its ClenArchiv copy.
        /// </summary>
        public async Task<Uzivatel> NovyUzivatel(int roleId, int? druzinaId = null)
        {
            using var scope = Services.CreateScope();
            var email = Guid.NewGuid().ToString("N").Substring(0, 10) + "@obvilor.example";
            var u = new Uzivatel { UserName = email, Email = email, KrestniJmeno = "Jan", Prijmeni = email.Substring(0, 10), RoleId = roleId, DruzinaId = druzinaId };
            Assert.True((await scope.ServiceProvider.GetRequiredService<UserManager<Uzivatel>>().CreateAsync(u, "heslo123")).Succeeded);
            using var db = Db();
            db.ClenArchiv.Add(new ClenArchiv { ClenArchivId = u.Id, KrestniJmeno = u.KrestniJmeno, Prijmeni = u.Prijmeni });
            db.SaveChanges();
            return u;
        }

        public T Vloz<T>(T entita) where T : class
        {
            using var db = Db();
            db.Add(entita);
            db.SaveChanges();
            return entita;
        }

        /// <summary>
        /// A rodič's member, with its ClenArchiv copy as the app makes it.
        /// </summary>
        public Clen NovyClen(Guid spravceId, int? druzinaId)
        {
            var clen = Vloz(new Clen { KrestniJmeno = "Ema", Prijmeni = Guid.NewGuid().ToString("N").Substring(0, 10), SpravceId = spravceId, DruzinaId = druzinaId });
            Vloz(new ClenArchiv { ClenArchivId = clen.ClenId, KrestniJmeno = clen.KrestniJmeno, Prijmeni = clen.Prijmeni });
            return clen;
        }

        /// <summary>
        /// An event written straight into the database (the form refuses past dates).
        /// </summary>
        public Akce VlozAkci(Guid autorId, int den, string mesic, int rok, params int[] druziny)
        {
            var akce = new Akce { Nazev = "Akce " + Guid.NewGuid().ToString("N").Substring(0, 8), KratkyPopis = "krátce", DlouhyPopis = "dlouze",
                DenKonani = den, MesicKonani = mesic, RokKonani = rok, AutorId = autorId };
            using var db = Db();
            db.Akce.Add(akce);
            foreach (var d in druziny)
                db.PovolenaDruzina.Add(new PovolenaDruzina { AkceId = akce.AkceId, DruzinaId = d });
            db.SaveChanges();
            return akce;
        }

        /// <summary>
        /// A client that keeps cookies, has consented to them (unless told not to) and follows no
        /// redirect; signed in through the Identity login page when an e-mail is given.
        /// </summary>
        public async Task<HttpClient> Klient(string email = null, string heslo = "heslo123", bool souhlas = true)
        {
            var cookies = new CookieContainerHandler();
            if (souhlas)
                cookies.Container.Add(new Uri("http://localhost"), new Cookie(".AspNet.Consent", "yes"));
            var c = CreateDefaultClient(cookies);
            if (email != null)
            {
                var r = await Post(c, "/Identity/Account/Login", ("Input.Email", email), ("Input.Password", heslo), await Token(c, "/Identity/Account/Login"));
                Assert.Equal(HttpStatusCode.Redirect, r.StatusCode);
            }
            return c;
        }

        /// <summary>
        /// A page's text with the HTML entities that Razor writes for Czech letters decoded.
        /// </summary>
        public static async Task<string> Stranka(HttpClient c, string url) => WebUtility.HtmlDecode(await c.GetStringAsync(url));

        public static async Task<string> Text(HttpResponseMessage r) => WebUtility.HtmlDecode(await r.Content.ReadAsStringAsync());

        /// <summary>
        /// The antiforgery field of a page's form, which Identity's pages ask for.
        /// </summary>
        public static async Task<(string, string)> Token(HttpClient c, string url) =>
            ("__RequestVerificationToken", Regex.Match(await c.GetStringAsync(url), "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value);

        public static Task<HttpResponseMessage> Post(HttpClient c, string url, params (string, string)[] pole) =>
            c.PostAsync(url, new FormUrlEncodedContent(pole.Select(p => new KeyValuePair<string, string>(p.Item1, p.Item2))));
    }
}
