/*
 * Tests of user administration: registering an account, adding a parent's member, signing members
 * up to events and refusing these pages to roles 1 and 2. Registration runs as a chain of
 * redirects, from Registrace to Dokonceni, which sends the login mail, and for role 1 on to the
 * družina choice, and the test follows each Location by hand.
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
    public class UzivateleTesty
    {
        private readonly Aplikace app;
        public UzivateleTesty(Aplikace app) => this.app = app;

        [Fact]
        public async Task RegistraceClenaPosleMailAVedeNaDruzinu()
        {
            var admin = await app.Klient(AdminEmail, AdminHeslo);
            var email = $"novy{Guid.NewGuid():N}@obvilor.example";
            var r = await Post(admin, "/Uzivatele/Registrace", ("Uzivatel.KrestniJmeno", "Petr"), ("Uzivatel.Prijmeni", "Nový"),
                ("Uzivatel.Email", email), ("Uzivatel.RoleId", "1"), ("Heslo", "tajne123"));
            Assert.StartsWith("/Registrace/Dokonceni", r.Headers.Location.OriginalString);
            // Fetching Dokonceni is what sends the mail with the password, and its own redirect
            // leads to the družina choice.
            r = await admin.GetAsync(r.Headers.Location.OriginalString);
            Assert.Contains("heslo = tajne123", app.MailPro(email).GetProperty("content")[0].GetProperty("value").GetString());

            var volba = r.Headers.Location.OriginalString;
            Assert.StartsWith("/Uzivatele/PridaniDruzinyUzivateli/", volba);
            Assert.Contains("Fialky", await Stranka(admin, volba));
            // Choosing družina 2 saves it on the account, which also has a ClenArchiv copy with
            // its surname, and the new account can sign in and see Fialky.
            r = await Post(admin, volba, ("Uzivatel.DruzinaId", "2"));
            var seznam = await Stranka(admin, r.Headers.Location.OriginalString);
            Assert.Contains("Družina uživatele uložena.", seznam);
            Assert.Contains(email, seznam);

            using (var db = app.Db())
            {
                var novy = db.Uzivatel.Single(u => u.Email == email);
                Assert.Equal(2, novy.DruzinaId);
                Assert.Equal("Nový", db.ClenArchiv.Find(novy.Id).Prijmeni);
            }
            var clen = await app.Klient(email, "tajne123");
            Assert.Contains("Fialky", await Stranka(clen, "/MojeDruzina/DetailDruziny"));
        }

        [Fact]
        public async Task KratkeHesloUkazeChybuANicNevytvori()
        {
            var admin = await app.Klient(AdminEmail, AdminHeslo);
            var email = $"kratke{Guid.NewGuid():N}@obvilor.example";
            var r = await Post(admin, "/Uzivatele/Registrace", ("Uzivatel.KrestniJmeno", "Eva"), ("Uzivatel.Prijmeni", "Krátká"),
                ("Uzivatel.Email", email), ("Uzivatel.RoleId", "1"), ("Heslo", "abc"));
            // A three-letter password fails Identity's length rule: the form comes back with its
            // error instead of a redirect, and no account is created.
            Assert.Contains("at least 6 characters", await Text(r));
            using var db = app.Db();
            Assert.False(db.Uzivatel.Any(u => u.Email == email));
        }

        [Fact]
        public async Task RodicDostaneClenaAPrihlasiHoNaAkci()
        {
            var rodic = await app.NovyUzivatel(2);
            var admin = await app.Klient(AdminEmail, AdminHeslo);
            Assert.Contains("Přidat člena", await Stranka(admin, "/Uzivatele/SeznamUzivatelu"));
            // The admin adds a member for the parent; a second POST without a first name
            // re-renders with the validation text and must add nothing, or Single below would
            // throw.
            var r = await Post(admin, $"/Uzivatele/PridaniClena/{rodic.Id}", ("NovyClen.KrestniJmeno", "Ema"), ("NovyClen.Prijmeni", "Malá"), ("NovyClen.DruzinaId", "1"));
            Assert.Contains("Člen úspěšně přidán.", await Stranka(admin, r.Headers.Location.OriginalString));
            Assert.Contains("musí mít jméno", await Text(await Post(admin, $"/Uzivatele/PridaniClena/{rodic.Id}", ("NovyClen.Prijmeni", "Bezejmenná"))));

            Clen clen;
            using (var db = app.Db())
            {
                clen = db.Clen.Single(c => c.SpravceId == rodic.Id);
                Assert.Equal("Ema", db.ClenArchiv.Find(clen.ClenId).KrestniJmeno);
            }
            var akce = app.VlozAkci(AdminId, 1, "leden", DateTime.Now.Year + 1, 1);
            var c = await app.Klient(rodic.Email);
            // The indexed ClenoveKPrihlaseni fields tick the child on the sign-up form; success
            // redirects to the event list and leaves a sign-up row.
            r = await Post(c, "/Akce/PrihlasitSeNaAkci", ("Akce.AkceId", akce.AkceId.ToString()),
                ("ClenoveKPrihlaseni[0].ClenId", clen.ClenId.ToString()), ("ClenoveKPrihlaseni[0].Prihlasen", "true"));
            Assert.Equal("/Akce/SeznamAkci", r.Headers.Location.OriginalString);
            using (var db = app.Db())
                Assert.True(db.PrihlaseniNaAkciClen.Any(p => p.AkceId == akce.AkceId && p.ClenId == clen.ClenId));
        }

        [Fact]
        public async Task ClenARodicNemajiPristup()
        {
            // Each of roles 1 and 2 is refused the user list, registration, adding a member and
            // completing registration.
            foreach (var role in new[] { 1, 2 })
            {
                var c = await app.Klient((await app.NovyUzivatel(role)).Email);
                Assert.Contains("nemáte přístup", await Stranka(c, "/Uzivatele/SeznamUzivatelu"));
                Assert.Contains("nemáte přístup", await Text(await Post(c, "/Uzivatele/Registrace", ("Uzivatel.KrestniJmeno", "X"))));
                Assert.Contains("nemáte přístup", await Stranka(c, $"/Uzivatele/PridaniClena/{AdminId}"));
                Assert.Contains("nemáte přístup", await Stranka(c, $"/Registrace/Dokonceni?id={AdminId}&password=x"));
            }
        }
    }
}
