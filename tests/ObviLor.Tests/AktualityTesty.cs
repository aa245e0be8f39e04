/*
 * Checks the news pages over HTTP with the shared Aplikace fixture. It covers paging and order of
 * the list, adding, editing and deleting, who may do which, and the start page and two static
 * pages. News rows are inserted straight through app.Vloz with a chosen author and date, so setup
 * does not go through the add form.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObviLor.Models;
using Xunit;
using static ObviLor.Tests.Aplikace;

namespace ObviLor.Tests
{
    [Collection("app")]
    public class AktualityTesty
    {
        private readonly Aplikace app;
        public AktualityTesty(Aplikace app) => this.app = app;

        /// <summary>
        /// Inserts a news row with fixed text and returns it, so tests can use its AktualitaId.
        /// </summary>
        private Aktualita Vloz(Guid autorId, string nazev, DateTime datum) =>
            app.Vloz(new Aktualita { Nazev = nazev, Text = "text", Datum = datum, AutorId = autorId });

        [Fact]
        public async Task SeznamMaPetNaStranuOdNejnovejsi()
        {
            using (var db = app.Db())
            {
                // All news is deleted first because the paging checks count exactly the six rows
                // added below.
                db.Aktualita.RemoveRange(db.Aktualita);
                db.SaveChanges();
            }
            // The six items fall on days 1 to 6 of one month. Newest first at five per page puts 6
            // to 2 on page 1 and only 1 on page 2.
            for (int i = 1; i <= 6; i++)
                Vloz(AdminId, "Zpráva " + i, new DateTime(2026, 1, i));
            var c = await app.Klient();
            var prvni = await Stranka(c, "/Aktuality/SeznamAktualit");
            // IndexOf gives -1 for a missing title. Requiring the first index to be positive and
            // the list to be already sorted means all five are present and in descending date
            // order.
            var poradi = new[] { 6, 5, 4, 3, 2 }.Select(i => prvni.IndexOf("Zpráva " + i)).ToList();
            Assert.True(poradi[0] > 0);
            Assert.Equal(poradi.OrderBy(x => x), poradi);
            Assert.DoesNotContain("Zpráva 1", prvni);
            // Page 1 links to the second page by its pageNumber query value.
            Assert.Contains("pageNumber=2", prvni);
            var druha = await Stranka(c, "/Aktuality/SeznamAktualit?pageNumber=2");
            Assert.Contains("Zpráva 1", druha);
            Assert.DoesNotContain("Zpráva 2", druha);
        }

        [Fact]
        public async Task VedouciPridaAktualituSDnesnimDatem()
        {
            // Zpráva po akci se ukáže i bez souhlasu s cookies.
            var c = await app.Klient((await app.NovyUzivatel(3)).Email, souhlas: false);
            var r = await Post(c, "/Aktuality/PridaniAktuality", ("Nazev", "Nová výprava"), ("Text", "Jedeme do lesa."));
            var seznam = await Stranka(c, r.Headers.Location.OriginalString);
            Assert.Contains("Aktualita úspěšně přidána.", seznam);
            Assert.Contains("Nová výprava", seznam);
            // The item gets today's date, shown as day, month and year separated by a dot and a
            // space.
            Assert.Contains(DateTime.Now.ToString("d. M. yyyy"), seznam);

            // An empty name is refused, and the form is shown again with the message.
            r = await Post(c, "/Aktuality/PridaniAktuality", ("Nazev", ""), ("Text", "bez názvu"));
            Assert.Contains("Aktualita musí mít název", await Text(r));
        }

        [Fact]
        public async Task AutorUpraviSvouAktualitu()
        {
            var autor = await app.NovyUzivatel(3);
            var a = Vloz(autor.Id, "Původní", DateTime.Now);
            var c = await app.Klient(autor.Email);
            Assert.Contains("value=\"Původní\"", await Stranka(c, $"/Aktuality/EditaceAktuality/{a.AktualitaId}"));
            var r = await Post(c, "/Aktuality/EditaceAktuality", ("AktualitaId", a.AktualitaId.ToString()), ("Nazev", "Upravená"), ("Text", "nový text"));
            var seznam = await Stranka(c, r.Headers.Location.OriginalString);
            Assert.Contains("Aktualita úspěšně upravena.", seznam);
            Assert.Contains("Upravená", seznam);

            // Neplatná úprava ukáže formulář znovu, s hodnotami z ModelState.
            r = await Post(c, "/Aktuality/EditaceAktuality", ("AktualitaId", a.AktualitaId.ToString()), ("Nazev", ""), ("Text", "jen text"));
            var formular = await Text(r);
            Assert.Contains("Aktualita musí mít název", formular);
            // The hidden id is kept in the form shown again, so a second submit still targets the
            // same item.
            Assert.Contains($"value=\"{a.AktualitaId}\"", formular);
        }

        [Fact]
        public async Task AdminOdebereCiziAktualitu()
        {
            var a = Vloz((await app.NovyUzivatel(3)).Id, "K odebrání", DateTime.Now);
            var c = await app.Klient(AdminEmail, AdminHeslo);
            // The admin may delete a news item by another author; the GET only asks for
            // confirmation.
            Assert.Contains("Opravdu", await Stranka(c, $"/Aktuality/OdebraniAktuality/{a.AktualitaId}"));
            var r = await Post(c, $"/Aktuality/OdebraniAktuality/{a.AktualitaId}");
            Assert.Contains("Aktualita úspěšně odebrána.", await Stranka(c, r.Headers.Location.OriginalString));
            using var db = app.Db();
            Assert.Null(db.Aktualita.Find(a.AktualitaId));
        }

        [Fact]
        public async Task PristupJenVedoucimKVlastnimAAdminovi()
        {
            var a = Vloz((await app.NovyUzivatel(3)).Id, "Cizí", DateTime.Now);
            var rodic = await app.Klient((await app.NovyUzivatel(2)).Email);
            Assert.Contains("nemáte přístup", await Stranka(rodic, "/Aktuality/PridaniAktuality"));
            Assert.Contains("nemáte přístup", await Text(await Post(rodic, "/Aktuality/PridaniAktuality", ("Nazev", "x"), ("Text", "x"))));

            // A second user of the same kind may not edit or delete the first one's item, and an
            // unknown id gives the not-found page.
            var jiny = await app.Klient((await app.NovyUzivatel(3)).Email);
            Assert.Contains("nemáte přístup", await Stranka(jiny, $"/Aktuality/EditaceAktuality/{a.AktualitaId}"));
            Assert.Contains("nemáte přístup", await Stranka(jiny, $"/Aktuality/OdebraniAktuality/{a.AktualitaId}"));
            Assert.Contains("nemáte přístup", await Text(await Post(jiny, $"/Aktuality/OdebraniAktuality/{a.AktualitaId}")));
            Assert.Contains("nebyla nalezena", await Stranka(jiny, $"/Aktuality/EditaceAktuality/{Guid.NewGuid()}"));

            var admin = await app.Klient(AdminEmail, AdminHeslo);
            // The admin gets the filled edit form for an item written by someone else.
            Assert.Contains("value=\"Cizí\"", await Stranka(admin, $"/Aktuality/EditaceAktuality/{a.AktualitaId}"));
        }

        [Fact]
        public async Task UvodVedeNaAktualityAStatickeStrankySeUkazi()
        {
            var c = await app.Klient();
            // The root answers with a redirect, whose Location is read without following it.
            Assert.Equal("/Aktuality/SeznamAktualit", (await c.GetAsync("/")).Headers.Location.OriginalString);
            Assert.Contains("<h1>Březina</h1>", await Stranka(c, "/Brezina/Brezina"));
            // Bez souhlasu nabídne stránka cookie, které prohlížeč po http přijme.
            var bezSouhlasu = await Stranka(app.CreateClient(), "/Brezina/Brezina");
            Assert.Contains("data-cookie=\".AspNet.Consent=yes;", bezSouhlasu);
            Assert.Contains("samesite=lax", bezSouhlasu);
            Assert.Contains("<h1>Nirmala Mary</h1>", await Stranka(c, "/NirmalaMary/NirmalaMary"));
        }
    }
}
