/*
 * Integration tests of the družina pages, the event archive and the profile, run on the shared
 * Aplikace fixture. Since the database lives on across all tests of the "app" collection, each
 * test makes its own accounts, members and events with unique names, signs in with Klient and
 * checks page text or rows read through a fresh Db() context. Redirects are not followed, so a
 * POST's Location is fetched separately to see the message it leads to. Družiny 1 to 4 are
 * expected to show as Modrásci, Fialky, Delfíni and Chobotnice.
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
    public class DruzinaTesty
    {
        private readonly Aplikace app;
        public DruzinaTesty(Aplikace app) => this.app = app;

        /// <summary>
        /// Sets or clears (with null) a družina's leader straight in the database; another test may
        /// have changed the same row, so each test sets what it needs before asserting.
        /// </summary>
        private void NastavVedouciho(int druzinaId, Guid? vedouciId)
        {
            using var db = app.Db();
            db.Druzina.Find(druzinaId).VedouciDruzinyId = vedouciId;
            db.SaveChanges();
        }

        [Fact]
        public async Task MinulaAkceSeArchivujeSeJmenyTechCoJeli()
        {
            // Inserted directly because the form refuses past dates; 1 January of last year makes
            // it a past event, open to družina 1, with a member account and a parent's child
            // signed up below.
            var akce = app.VlozAkci(AdminId, 1, "leden", DateTime.Now.Year - 1, 1);
            var clen = await app.NovyUzivatel(1, 1);
            var dite = app.NovyClen((await app.NovyUzivatel(2)).Id, 1);
            app.Vloz(new PrihlaseniNaAkciUzivatel { AkceId = akce.AkceId, UzivatelId = clen.Id });
            app.Vloz(new PrihlaseniNaAkciClen { AkceId = akce.AkceId, ClenId = dite.ClenId });

            var admin = await app.Klient(AdminEmail, AdminHeslo);
            // Only this list request comes before the database checks below, so loading the list
            // is expected to archive the past event and drop it from the list.
            Assert.DoesNotContain(akce.Nazev, await Stranka(admin, "/Akce/SeznamAkci"));
            using (var db = app.Db())
            {
                Assert.True(db.Akce.Find(akce.AkceId).ArchivniAkce);
                // One archive row for the member account and one for the child, while both sign-up
                // tables are emptied for this event.
                Assert.Equal(2, db.PrihlaseniArchiv.Count(p => p.AkceArchivId == akce.AkceId));
                Assert.False(db.PrihlaseniNaAkciUzivatel.Any(p => p.AkceId == akce.AkceId) || db.PrihlaseniNaAkciClen.Any(p => p.AkceId == akce.AkceId));
            }
            Assert.Contains(akce.Nazev, await Stranka(admin, "/ArchivAkci/SeznamArchivnichAkci"));
            var detail = await Stranka(admin, $"/ArchivAkci/DetailArchivniAkce/{akce.AkceId}");
            Assert.Contains(clen.Prijmeni, detail);
            Assert.Contains(dite.Prijmeni, detail);
            // An unknown id shows the empty-detail text rather than an error.
            Assert.Contains("Není tu nic k zobrazení.", await Stranka(admin, $"/ArchivAkci/DetailArchivniAkce/{Guid.NewGuid()}"));

            var rodic = await app.Klient((await app.NovyUzivatel(2)).Email);
            Assert.Contains("nemáte přístup", await Stranka(rodic, "/ArchivAkci/SeznamArchivnichAkci"));
        }

        [Fact]
        public async Task ClenVidiSvouDruzinuAPiseVedoucimu()
        {
            var vedouci = await app.NovyUzivatel(3);
            // The leader of družina 2 must appear on the member's page together with the member, a
            // child of the same družina and its event next year.
            NastavVedouciho(2, vedouci.Id);
            var clen = await app.NovyUzivatel(1, 2);
            var dite = app.NovyClen((await app.NovyUzivatel(2)).Id, 2);
            var akce = app.VlozAkci(AdminId, 3, "březen", DateTime.Now.Year + 1, 2);
            var c = await app.Klient(clen.Email);
            var stranka = await Stranka(c, "/MojeDruzina/DetailDruziny");
            foreach (var text in new[] { "Fialky", vedouci.Prijmeni, clen.Prijmeni, dite.Prijmeni, akce.Nazev })
                Assert.Contains(text, stranka);

            // Without Clen.ClenId the redirect returns to the page without an id, and the captured
            // mail must carry the member's address as sender.
            var r = await Post(c, "/MojeDruzina/DetailDruziny", ("VedouciDruziny.Id", vedouci.Id.ToString()), ("TextEmailu", "Dobrý den"));
            Assert.Equal("/MojeDruzina/DetailDruziny", r.Headers.Location.OriginalString);
            Assert.Contains("Zpráva úspěšně odeslána", await Stranka(c, r.Headers.Location.OriginalString));
            Assert.Equal(clen.Email, app.MailPro(vedouci.Email).GetProperty("from").GetProperty("email").GetString());
        }

        [Fact]
        public async Task RodicVidiDruzinuClenaBezVedouciho()
        {
            // With no leader the page shows the no-leader text and leaves out the message form
            // with its TextEmailu field.
            NastavVedouciho(4, null);
            var rodic = await app.NovyUzivatel(2);
            var dite = app.NovyClen(rodic.Id, 4);
            var c = await app.Klient(rodic.Email);
            var stranka = await Stranka(c, $"/MojeDruzina/DetailDruziny/{dite.ClenId}");
            Assert.Contains("Chobotnice", stranka);
            Assert.Contains("družina nemá vedoucího", stranka);
            Assert.DoesNotContain("TextEmailu", stranka);
            // Without a member id a parent has no družina of its own to show.
            Assert.Contains("Nejste v žádné družině.", await Stranka(c, "/MojeDruzina/DetailDruziny"));
            // Jiný rodič družinu cizího dítěte nevidí.
            var jinyRodic = await app.NovyUzivatel(2);
            app.NovyClen(jinyRodic.Id, 1);
            Assert.Contains("Nejste v žádné družině.", await Stranka(await app.Klient(jinyRodic.Email), $"/MojeDruzina/DetailDruziny/{dite.ClenId}"));
        }

        [Fact]
        public async Task BezDruzinyAVedouciBezPristupu()
        {
            // Roles 1 and 2 without a družina get the not-in-a-družina text, while role 3 and the
            // admin account are refused the page.
            Assert.Contains("Nejste v žádné družině.", await Stranka(await app.Klient((await app.NovyUzivatel(1)).Email), "/MojeDruzina/DetailDruziny"));
            Assert.Contains("Nejste v žádné družině.", await Stranka(await app.Klient((await app.NovyUzivatel(2)).Email), "/MojeDruzina/DetailDruziny"));
            Assert.Contains("nemáte přístup", await Stranka(await app.Klient((await app.NovyUzivatel(3)).Email), "/MojeDruzina/DetailDruziny"));
            Assert.Contains("nemáte přístup", await Stranka(await app.Klient(AdminEmail, AdminHeslo), "/MojeDruzina/DetailDruziny"));
        }

        [Fact]
        public async Task NastaveniVedoucichAJedenVedouciNaDveDruziny()
        {
            var vedouci = new[] { await app.NovyUzivatel(3), await app.NovyUzivatel(3), await app.NovyUzivatel(4) };
            var c = await app.Klient(AdminEmail, AdminHeslo);
            Assert.Contains(vedouci[0].Prijmeni, await Stranka(c, "/MojeDruzina/PridaniVedouciDruzine"));
            // The fields map to družiny 1 to 4 in this order, as the ordered check below shows;
            // the empty Chobotnice value clears its leader to null.
            var r = await Post(c, "/MojeDruzina/PridaniVedouciDruzine", ("NovyVedouciModrasci", vedouci[0].Id.ToString()),
                ("NovyVedouciFialky", vedouci[1].Id.ToString()), ("NovyVedouciDelfini", vedouci[2].Id.ToString()), ("NovyVedouciChobotnice", ""));
            Assert.Equal("/MojeDruzina/PridaniVedouciDruzine", r.Headers.Location.OriginalString);
            using (var db = app.Db())
                Assert.Equal(new Guid?[] { vedouci[0].Id, vedouci[1].Id, vedouci[2].Id, null },
                    db.Druzina.OrderBy(d => d.DruzinaId).Select(d => d.VedouciDruzinyId).ToArray());
            // The saved Fialky leader comes back as the selected option.
            Assert.Contains($"<option selected=\"selected\" value=\"{vedouci[1].Id}\">", await Stranka(c, "/MojeDruzina/PridaniVedouciDruzine"));

            // One account named for two družiny is rejected, with the error shown after the
            // redirect.
            r = await Post(c, "/MojeDruzina/PridaniVedouciDruzine", ("NovyVedouciModrasci", vedouci[0].Id.ToString()), ("NovyVedouciFialky", vedouci[0].Id.ToString()));
            Assert.Contains("každý úživatel může být voudoucí právě jedné druižny", await Stranka(c, r.Headers.Location.OriginalString));
            var clen = await app.Klient((await app.NovyUzivatel(1)).Email);
            Assert.Contains("nemáte přístup", await Stranka(clen, "/MojeDruzina/PridaniVedouciDruzine"));
            Assert.Contains("nemáte přístup", await Text(await Post(clen, "/MojeDruzina/PridaniVedouciDruzine", ("NovyVedouciFialky", ""))));
            // Fialky still has vedouci[1], so neither the rejected nor the refused POST changed
            // the leaders.
            using (var db = app.Db())
                Assert.Equal(vedouci[1].Id, db.Druzina.Find(2).VedouciDruzinyId);
        }

        [Fact]
        public async Task ProfilADetailClena()
        {
            var rodic = await app.NovyUzivatel(2);
            var dite = app.NovyClen(rodic.Id, 1);
            var akce = app.VlozAkci(AdminId, 4, "duben", DateTime.Now.Year + 1, 1);
            app.Vloz(new PrihlaseniNaAkciClen { AkceId = akce.AkceId, ClenId = dite.ClenId });
            var c = await app.Klient(rodic.Email);
            var profil = await Stranka(c, "/User/Index");
            // The profile must link to the child's detail and to its družina page by ClenId.
            foreach (var text in new[] { rodic.Email, "Role: rodič", $"/User/DetailClena/{dite.ClenId}", $"/MojeDruzina/DetailDruziny/{dite.ClenId}", "/Identity/Account/Manage/ChangePassword" })
                Assert.Contains(text, profil);

            var detail = await Stranka(c, $"/User/DetailClena/{dite.ClenId}");
            Assert.Contains(dite.Prijmeni, detail);
            Assert.Contains("Družina: Modrásci", detail);
            Assert.Contains(akce.Nazev, detail);

            // A member in družina 3 sees its own družina and event on its profile but is refused
            // another parent's child.
            var clen = await app.NovyUzivatel(1, 3);
            var jehoAkce = app.VlozAkci(AdminId, 5, "duben", DateTime.Now.Year + 1, 3);
            app.Vloz(new PrihlaseniNaAkciUzivatel { AkceId = jehoAkce.AkceId, UzivatelId = clen.Id });
            var c2 = await app.Klient(clen.Email);
            profil = await Stranka(c2, "/User/Index");
            Assert.Contains("Družina: Delfíni", profil);
            Assert.Contains(jehoAkce.Nazev, profil);
            Assert.Contains("nemáte přístup", await Stranka(c2, $"/User/DetailClena/{dite.ClenId}"));
        }
    }
}
