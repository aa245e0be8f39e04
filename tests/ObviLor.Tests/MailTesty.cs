/*
 * Tests of the mails the app sends, read back from the fixture's listener with MailPro, which
 * returns the last mail captured for an address in SendGrid's JSON form.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using ObviLor.Models;
using Xunit;

namespace ObviLor.Tests
{
    [Collection("app")]
    public class MailTesty
    {
        private readonly Aplikace app;
        public MailTesty(Aplikace app) => this.app = app;

        [Fact]
        public async Task DokonceniRegistracePosleLoginAPokracuje()
        {
            var admin = await app.Klient(Aplikace.AdminEmail, Aplikace.AdminHeslo);
            var vedouci = await app.NovyUzivatel(3);
            // Completing registration of a role 3 account mails its password in the first content
            // value and returns to the user list.
            var r = await admin.GetAsync($"/Registrace/Dokonceni?id={vedouci.Id}&password=tajne77");
            Assert.Equal("/Uzivatele/SeznamUzivatelu", r.Headers.Location.OriginalString);
            Assert.Contains("heslo = tajne77", app.MailPro(vedouci.Email).GetProperty("content")[0].GetProperty("value").GetString());
            // Člena (RoleId 1) vede dál na výběr družiny: UzivateleTesty.RegistraceClenaPosleMailAVedeNaDruzinu.
        }

        [Fact]
        public async Task ZpravaVedoucimuDruzinyOdejdeMailem()
        {
            var vedouci = await app.NovyUzivatel(3);
            var rodic = await app.NovyUzivatel(2);
            var clen = new Clen { KrestniJmeno = "Ema", Prijmeni = "Malá", SpravceId = rodic.Id, DruzinaId = 3 };
            // Member and leader of družina 3 are saved in one context before the parent signs in.
            using (var db = app.Db())
            {
                db.Clen.Add(clen);
                db.Druzina.Find(3).VedouciDruzinyId = vedouci.Id;
                db.SaveChanges();
            }
            var c = await app.Klient(rodic.Email);
            // Sending Clen.ClenId makes the redirect return to that member's družina page; the
            // mail goes from the parent with the text unchanged as its body.
            var r = await Aplikace.Post(c, "/MojeDruzina/DetailDruziny",
                ("VedouciDruziny.Id", vedouci.Id.ToString()), ("Clen.ClenId", clen.ClenId.ToString()), ("TextEmailu", "Ema zítra nepřijde."));
            Assert.Equal($"/MojeDruzina/DetailDruziny/{clen.ClenId}", r.Headers.Location.OriginalString);
            var mail = app.MailPro(vedouci.Email);
            Assert.Equal(rodic.Email, mail.GetProperty("from").GetProperty("email").GetString());
            Assert.Equal("Ema zítra nepřijde.", mail.GetProperty("content")[0].GetProperty("value").GetString());
        }
    }
}
