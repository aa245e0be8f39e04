/*
 * Checks the event pages end to end against the application held by the shared Aplikace fixture.
 * Each test seeds rows directly through the fixture helpers (NovyUzivatel, NovyClen, VlozAkci,
 * Vloz) and drives HTTP clients signed in as different users. It asserts on the returned HTML,
 * then opens app.Db() to confirm what was stored, or app.MailPro to read a sent mail. The database
 * is shared across the collection, so names carry Guid-based parts or come from fresh rows. Event
 * dates use Rok so that they count as future dates.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObviLor.Models;
using Xunit;
using static ObviLor.Tests.Aplikace;

namespace ObviLor.Tests
{
    /// <summary>
    /// Every class in the "app" collection receives the same Aplikace through its constructor, and
    /// xUnit runs the collection's tests one after another, not in parallel.
    /// </summary>
    [Collection("app")]
    public class AkceTesty
    {
        private readonly Aplikace app;
        public AkceTesty(Aplikace app) => this.app = app;
        /// <summary>
        /// Computed once for the class as next calendar year, so any day built from it is after
        /// today and passes the rule that rejects past dates and today.
        /// </summary>
        private static readonly int Rok = DateTime.Now.Year + 1;

        /// <summary>
        /// Builds the posted event form as name and value pairs: fixed descriptions and the label
        /// tábor, then the given day, month word and year, then any extra pairs such as group
        /// checkboxes. With one extra pair the result has eight entries.
        /// </summary>
        private static (string, string)[] Formular(string nazev, string den, string mesic, int rok, params (string, string)[] dalsi) =>
            new[] { ("Akce.Nazev", nazev), ("Akce.KratkyPopis", "krátce"), ("Akce.DlouhyPopis", "dlouze"), ("Akce.Stitek", "tábor"),
                ("Akce.DenKonani", den), ("Akce.MesicKonani", mesic), ("Akce.RokKonani", rok.ToString()) }.Concat(dalsi).ToArray();

        [Fact]
        public async Task VedouciPridaAkciSeDvemaDruzinami()
        {
            var c = await app.Klient((await app.NovyUzivatel(3)).Email);
            // The add form is expected to offer the month words up to prosinec.
            Assert.Contains("prosinec", await Stranka(c, "/Akce/PridaniAkce"));
            // The Guid part makes the name unique in the shared database, so Single below finds
            // just this event.
            var nazev = "Jarní " + Guid.NewGuid().ToString("N");
            var r = await Post(c, "/Akce/PridaniAkce", Formular(nazev, "10", "březen", Rok, ("Modrasci", "true"), ("Delfini", "true")));
            // This event is inserted after the posted one but falls on day 2 of leden, before day
            // 10 of březen. It must still be listed first, which shows the list is ordered by date
            // and not by when rows were added.
            var drivejsi = app.VlozAkci(AdminId, 2, "leden", Rok);
            // The post answers with a redirect, and its Location is fetched to get the list with
            // the success message.
            var seznam = await Stranka(c, r.Headers.Location.OriginalString);
            Assert.Contains("Akce úspěšně přidána", seznam);
            Assert.True(seznam.IndexOf(drivejsi.Nazev) < seznam.IndexOf(nazev));
            // The date is shown as the day with a dot, the month word and the year, here 10.
            // březen followed by Rok.
            Assert.Contains($"10. březen {Rok}", seznam);
            using var db = app.Db();
            var akce = db.Akce.Single(a => a.Nazev == nazev);
            // The test expects the Modrasci box to store group 1 and Delfini group 3. Sorting
            // makes the comparison independent of insert order.
            Assert.Equal(new[] { 1, 3 }, db.PovolenaDruzina.Where(p => p.AkceId == akce.AkceId).Select(p => p.DruzinaId).OrderBy(d => d).ToArray());
        }

        [Fact]
        public async Task NeexistujiciAMinulaDataSeOdmitnou()
        {
            var c = await app.Klient(AdminEmail, AdminHeslo);
            var nestupny = Rok;
            while (nestupny % 4 == 0) nestupny++;
            // Day 31 of duben does not exist, so this form is refused with the invalid date
            // message.
            Assert.Contains("Zadané datum neexistuje", await Text(await Post(c, "/Akce/PridaniAkce", Formular("Duben", "31", "duben", Rok))));
            Assert.Contains("Zadané datum neexistuje", await Text(await Post(c, "/Akce/PridaniAkce", Formular("Únor", "29", "únor", nestupny))));
            // Today's month number is turned into the month word the form posts, so this entry is
            // exactly today.
            var dnes = DatumPrevody.MesicPisemne(DateTime.Now.ToString("MM"));
            var odpoved = await Text(await Post(c, "/Akce/PridaniAkce", Formular("Dnes", DateTime.Now.Day.ToString(), dnes, DateTime.Now.Year)));
            Assert.Contains("Nelze zadat již proběhlé datum ani dnešní den", odpoved);
            // A refused form is shown again with its inputs; it does not redirect.
            Assert.Contains("name=\"Akce.Nazev\"", odpoved);
            Assert.Contains("Nelze zadat již proběhlé datum", await Text(await Post(c, "/Akce/PridaniAkce", Formular("Loni", "1", "leden", DateTime.Now.Year - 1))));
            Assert.Contains("Akce musí mít název", await Text(await Post(c, "/Akce/PridaniAkce", Formular("", "1", "leden", Rok))));
            using var db = app.Db();
            // None of the refused forms may have stored an event.
            Assert.False(db.Akce.Any(a => a.Nazev == "Duben" || a.Nazev == "Únor" || a.Nazev == "Dnes" || a.Nazev == "Loni"));
        }

        [Fact]
        public async Task UpravaOdebraneDruzinyOdhlasiJejiLidiAPosleJimMail()
        {
            var vedouci = await app.NovyUzivatel(3);
            // The event is authored by vedouci, so that user may edit it. The trailing 1 and 2 are
            // the groups later compared with PovolenaDruzina.
            var akce = app.VlozAkci(vedouci.Id, 5, "květen", Rok, 1, 2);
            var clen = await app.NovyUzivatel(1, 2);
            var rodic = await app.NovyUzivatel(2);
            var dite = app.NovyClen(rodic.Id, 2);
            var zustava = await app.NovyUzivatel(1, 1);
            foreach (var u in new[] { clen, zustava })
                app.Vloz(new PrihlaseniNaAkciUzivatel { AkceId = akce.AkceId, UzivatelId = u.Id });
            app.Vloz(new PrihlaseniNaAkciClen { AkceId = akce.AkceId, ClenId = dite.ClenId });

            var c = await app.Klient(vedouci.Email);
            var formular = await Stranka(c, $"/Akce/EditaceAkce/{akce.AkceId}");
            // The edit form marks Fialky as originally checked through a hidden PuvodniFialky
            // field.
            Assert.Contains("name=\"PuvodniFialky\" value=\"True\"", formular);
            Assert.Contains(akce.Nazev, formular);
            // Modrasci stays checked. Fialky is absent from the post but flagged as originally on,
            // which the test expects to remove that group.
            var r = await Post(c, "/Akce/EditaceAkce", Formular("Upravená " + akce.Nazev, "6", "květen", Rok, ("Akce.AkceId", akce.AkceId.ToString()),
                ("Modrasci", "true"), ("PuvodniModrasci", "true"), ("PuvodniFialky", "true")));
            Assert.Contains("Akce úspěšně upravena.", await Stranka(c, r.Headers.Location.OriginalString));

            using (var db = app.Db())
            {
                var ulozena = db.Akce.Find(akce.AkceId);
                // Name and day are compared as one tuple, so a failure shows both values.
                Assert.Equal(("Upravená " + akce.Nazev, 6), (ulozena.Nazev, ulozena.DenKonani));
                Assert.Equal(new[] { 1 }, db.PovolenaDruzina.Where(p => p.AkceId == akce.AkceId).Select(p => p.DruzinaId).ToArray());
                // Only the user registered through the kept group stays registered, and the child
                // from the dropped group is unregistered too.
                Assert.Equal(new[] { zustava.Id }, db.PrihlaseniNaAkciUzivatel.Where(p => p.AkceId == akce.AkceId).Select(p => p.UzivatelId).ToArray());
                Assert.False(db.PrihlaseniNaAkciClen.Any(p => p.AkceId == akce.AkceId));
            }
            // Each person who was unregistered gets a mail. The first content part holds the text,
            // worded one way for a user and another way for a parent whose child was removed.
            Assert.Contains("jste byla z této akce odhlášena", app.MailPro(clen.Email).GetProperty("content")[0].GetProperty("value").GetString());
            Assert.Contains("byl člen Ema z této akce odhlášen", app.MailPro(rodic.Email).GetProperty("content")[0].GetProperty("value").GetString());
        }

        [Fact]
        public async Task OdebraniAkceSmazeIPrihlasky()
        {
            var akce = app.VlozAkci(AdminId, 7, "červen", Rok, 1);
            var clen = await app.NovyUzivatel(1, 1);
            app.Vloz(new PrihlaseniNaAkciUzivatel { AkceId = akce.AkceId, UzivatelId = clen.Id });
            var c = await app.Klient(AdminEmail, AdminHeslo);
            // The GET only asks for confirmation; the POST below does the delete.
            Assert.Contains("Opravdu", await Stranka(c, $"/Akce/OdebraniAkce/{akce.AkceId}"));
            var r = await Post(c, $"/Akce/OdebraniAkce/{akce.AkceId}");
            Assert.Contains("Akce úspěšně odebrána.", await Stranka(c, r.Headers.Location.OriginalString));
            using var db = app.Db();
            Assert.Null(db.Akce.Find(akce.AkceId));
            // Deleting the event also removes its registrations and its allowed groups.
            Assert.False(db.PrihlaseniNaAkciUzivatel.Any(p => p.AkceId == akce.AkceId));
            Assert.False(db.PovolenaDruzina.Any(p => p.AkceId == akce.AkceId));
        }

        [Fact]
        public async Task ClenSePrihlasiAOdhlasi()
        {
            var akce = app.VlozAkci(AdminId, 8, "červenec", Rok, 3);
            var clen = await app.NovyUzivatel(1, 3);
            var c = await app.Klient(clen.Email);
            // Cizí id v odeslaném formuláři přihlásí a odhlásí jen toho, kdo formulář poslal.
            var jiny = await app.Klient((await app.NovyUzivatel(1, 3)).Email);
            await Post(jiny, "/Akce/PrihlasitSeNaAkci", ("Akce.AkceId", akce.AkceId.ToString()), ("Uzivatel.Id", clen.Id.ToString()));
            // The form still offers clen's own id right after the other user's post, so that post
            // did not register clen.
            Assert.Contains($"value=\"{clen.Id}\"", await Stranka(c, $"/Akce/PrihlasitSeNaAkci/{akce.AkceId}"));
            var r = await Post(c, "/Akce/PrihlasitSeNaAkci", ("Akce.AkceId", akce.AkceId.ToString()), ("Uzivatel.Id", clen.Id.ToString()));
            Assert.Contains("Přihlášení proběhlo úspěšně.", await Stranka(c, r.Headers.Location.OriginalString));
            await Post(jiny, "/Akce/OdhlasitSeZAkce", ("Akce.AkceId", akce.AkceId.ToString()), ("Uzivatel.Id", clen.Id.ToString()));
            // After the other user's unregister post, clen is still shown as registered.
            Assert.Contains("Jste přihlášen(a).", await Stranka(c, $"/Akce/DetailAkce/{akce.AkceId}"));
            // The detail page names the allowed group, here Delfíni for group 3.
            Assert.Contains("Delfíni", await Stranka(c, $"/Akce/DetailAkce/{akce.AkceId}"));
            // Once clen is registered, the register page has nobody left to add.
            Assert.Contains("nelze nikoho dalšího přihlásit", await Stranka(c, $"/Akce/PrihlasitSeNaAkci/{akce.AkceId}"));

            Assert.Contains("Opravdu odhlásit", await Stranka(c, $"/Akce/OdhlasitSeZAkce/{akce.AkceId}"));
            r = await Post(c, "/Akce/OdhlasitSeZAkce", ("Akce.AkceId", akce.AkceId.ToString()), ("Uzivatel.Id", clen.Id.ToString()));
            Assert.Contains("Odhlášení proběhlo úspěšně.", await Stranka(c, r.Headers.Location.OriginalString));
            // After unregistering, the unregister page refuses access.
            Assert.Contains("nemáte přístup", await Stranka(c, $"/Akce/OdhlasitSeZAkce/{akce.AkceId}"));

            // Vedoucí dostane družinu ze seznamu uživatelů a pak se přihlásí sám.
            var vedouci = await app.NovyUzivatel(3);
            var admin = await app.Klient(AdminEmail, AdminHeslo);
            Assert.Contains($"/Uzivatele/PridaniDruzinyUzivateli/{vedouci.Id}", await Stranka(admin, "/Uzivatele/SeznamUzivatelu"));
            // Only Uzivatel.DruzinaId is posted. Group 3 matches the event's group, which the test
            // expects to let this user register.
            await Post(admin, $"/Uzivatele/PridaniDruzinyUzivateli/{vedouci.Id}", ("Uzivatel.DruzinaId", "3"));
            var v = await app.Klient(vedouci.Email);
            Assert.Contains($"value=\"{vedouci.Id}\"", await Stranka(v, $"/Akce/PrihlasitSeNaAkci/{akce.AkceId}"));
            await Post(v, "/Akce/PrihlasitSeNaAkci", ("Akce.AkceId", akce.AkceId.ToString()), ("Uzivatel.Id", vedouci.Id.ToString()));
            // The admin's list of who is going includes the newly registered user.
            Assert.Contains(vedouci.Prijmeni, await Stranka(admin, $"/Akce/KdoJedeNaAkci/{akce.AkceId}"));
        }

        [Fact]
        public async Task RodicPrihlasiAOdhlasiClenaZPovoleneDruziny()
        {
            var akce = app.VlozAkci(AdminId, 9, "srpen", Rok, 4);
            var rodic = await app.NovyUzivatel(2);
            // One child is in the event's group 4 and the other in group 1, so only the first may
            // be offered.
            var dite = app.NovyClen(rodic.Id, 4);
            var jineDite = app.NovyClen(rodic.Id, 1);
            var c = await app.Klient(rodic.Email);
            var cizi = await app.Klient((await app.NovyUzivatel(2)).Email);
            // A parent who does not manage dite tries to register it before its own parent does.
            await Post(cizi, "/Akce/PrihlasitSeNaAkci", ("Akce.AkceId", akce.AkceId.ToString()),
                ("ClenoveKPrihlaseni[0].ClenId", dite.ClenId.ToString()), ("ClenoveKPrihlaseni[0].Prihlasen", "true"));
            var nabidka = await Stranka(c, $"/Akce/PrihlasitSeNaAkci/{akce.AkceId}");
            Assert.Contains(dite.Prijmeni, nabidka);
            Assert.DoesNotContain(jineDite.Prijmeni, nabidka);
            await Post(c, "/Akce/PrihlasitSeNaAkci", ("Akce.AkceId", akce.AkceId.ToString()),
                ("ClenoveKPrihlaseni[0].ClenId", dite.ClenId.ToString()), ("ClenoveKPrihlaseni[0].Prihlasen", "true"));
            // Cizí rodič dítě k odhlášení nevidí a neodhlásí ho.
            Assert.Contains("není koho odhlásit", await Stranka(cizi, $"/Akce/OdhlasitSeZAkce/{akce.AkceId}?clenId={dite.ClenId}"));
            await Post(cizi, "/Akce/OdhlasitSeZAkce", ("Akce.AkceId", akce.AkceId.ToString()), ("ClenKOdhlaseni.ClenId", dite.ClenId.ToString()));
            // The stranger's unregister post leaves dite's registration in place.
            using (var db = app.Db())
                Assert.True(db.PrihlaseniNaAkciClen.Any(p => p.AkceId == akce.AkceId && p.ClenId == dite.ClenId));

            // Ze seznamu akcí vede odkaz bez clenId: rodič pak nemá co odeslat.
            var bezClena = await Stranka(c, $"/Akce/OdhlasitSeZAkce/{akce.AkceId}");
            Assert.Contains("není koho odhlásit", bezClena);
            // With no member chosen, the page has no form posting to OdhlasitSeZAkce.
            Assert.DoesNotContain("action=\"/Akce/OdhlasitSeZAkce\"", bezClena);
            // With clenId in the query, the page names dite and the parent can unregister it.
            Assert.Contains(dite.Prijmeni, await Stranka(c, $"/Akce/OdhlasitSeZAkce/{akce.AkceId}?clenId={dite.ClenId}"));
            await Post(c, "/Akce/OdhlasitSeZAkce", ("Akce.AkceId", akce.AkceId.ToString()), ("ClenKOdhlaseni.ClenId", dite.ClenId.ToString()));
            using (var db = app.Db())
                Assert.False(db.PrihlaseniNaAkciClen.Any(p => p.AkceId == akce.AkceId));
        }

        [Fact]
        public async Task KdoJedeUkazeUzivateleIClenyAkce()
        {
            var akce = app.VlozAkci(AdminId, 10, "září", Rok, 1);
            var clen = await app.NovyUzivatel(1, 1);
            var dite = app.NovyClen((await app.NovyUzivatel(2)).Id, 1);
            var jinde = await app.NovyUzivatel(1, 1);
            app.Vloz(new PrihlaseniNaAkciUzivatel { AkceId = akce.AkceId, UzivatelId = clen.Id });
            app.Vloz(new PrihlaseniNaAkciClen { AkceId = akce.AkceId, ClenId = dite.ClenId });
            // jinde is registered for a different event, so its absence shows the list is limited
            // to the requested event.
            app.Vloz(new PrihlaseniNaAkciUzivatel { AkceId = app.VlozAkci(AdminId, 11, "září", Rok, 1).AkceId, UzivatelId = jinde.Id });
            var kdo = await Stranka(await app.Klient(AdminEmail, AdminHeslo), $"/Akce/KdoJedeNaAkci/{akce.AkceId}");
            Assert.Contains(clen.Prijmeni, kdo);
            Assert.Contains(dite.Prijmeni, kdo);
            Assert.DoesNotContain(jinde.Prijmeni, kdo);
        }

        [Fact]
        public async Task HledaniPodleNazvuMesiceARoku()
        {
            // Six hex characters from a Guid make the searched names unique in the shared
            // database.
            var znacka = Guid.NewGuid().ToString("N").Substring(0, 6);
            var rijen = app.VlozAkci(AdminId, 12, "říjen", Rok);
            var listopad = app.VlozAkci(AdminId, 12, "listopad", Rok + 1);
            using (var db = app.Db())
            {
                // The names are changed directly in the database after VlozAkci has inserted the
                // events.
                db.Akce.Find(rijen.AkceId).Nazev = "Drakiáda " + znacka;
                db.Akce.Find(listopad.AkceId).Nazev = "Lampionový " + znacka;
                db.SaveChanges();
            }
            var c = await app.Klient(AdminEmail, AdminHeslo);
            // The lower-case query still finds the capitalised name, so the test expects the
            // search to ignore case.
            var podleNazvu = await Text(await Post(c, "/Akce/SeznamAkci", ("NazevAkceHledani", "drakiáda " + znacka)));
            Assert.Contains("Drakiáda " + znacka, podleNazvu);
            Assert.DoesNotContain("Lampionový " + znacka, podleNazvu);
            // Both events match the marker, so month listopad and year Rok + 1 must filter out the
            // říjen event.
            var podleData = await Text(await Post(c, "/Akce/SeznamAkci", ("NazevAkceHledani", znacka), ("MesicKHledani", "listopad"), ("RokKHledani", (Rok + 1).ToString())));
            Assert.Contains("Lampionový " + znacka, podleData);
            Assert.DoesNotContain("Drakiáda " + znacka, podleData);
            // No event with the marker falls in 1999, so the empty-list message is shown.
            Assert.Contains("Žádné akce k zobrazení.", await Text(await Post(c, "/Akce/SeznamAkci", ("NazevAkceHledani", znacka), ("RokKHledani", "1999"))));
        }

        [Fact]
        public async Task PristupyANeznamaAkce()
        {
            var vedouci = await app.NovyUzivatel(3);
            var akce = app.VlozAkci(AdminId, 13, "prosinec", Rok, 1);
            var rodic = await app.Klient((await app.NovyUzivatel(2)).Email);
            // The parent's account is refused on every management page, and on the delete post as
            // well.
            foreach (var url in new[] { "/Akce/PridaniAkce", $"/Akce/EditaceAkce/{akce.AkceId}", $"/Akce/OdebraniAkce/{akce.AkceId}", $"/Akce/KdoJedeNaAkci/{akce.AkceId}" })
                Assert.Contains("nemáte přístup", await Stranka(rodic, url));
            Assert.Contains("nemáte přístup", await Text(await Post(rodic, $"/Akce/OdebraniAkce/{akce.AkceId}")));

            var c = await app.Klient(vedouci.Email);
            // This user may not edit an event the admin created, whether by GET or by POST.
            Assert.Contains("nemáte přístup", await Stranka(c, $"/Akce/EditaceAkce/{akce.AkceId}"));
            Assert.Contains("nemáte přístup", await Text(await Post(c, "/Akce/EditaceAkce", Formular("Cizí", "1", "leden", Rok, ("Akce.AkceId", akce.AkceId.ToString())))));
            // Unknown ids give the not-found page, not an error.
            Assert.Contains("nebyla nalezena", await Stranka(c, $"/Akce/DetailAkce/{Guid.NewGuid()}"));
            Assert.Contains("nebyla nalezena", await Stranka(c, $"/Akce/EditaceAkce/{Guid.NewGuid()}"));
        }
    }
}
