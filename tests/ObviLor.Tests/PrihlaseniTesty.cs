/*
 * Sign-in, password change and sign-out through the Identity pages, with antiforgery tokens
 * scraped by Token from each page's form.
 */
using System.Net;
using System.Threading.Tasks;
using Xunit;
using static ObviLor.Tests.Aplikace;

namespace ObviLor.Tests
{
    [Collection("app")]
    public class PrihlaseniTesty
    {
        private readonly Aplikace app;
        public PrihlaseniTesty(Aplikace app) => this.app = app;

        [Fact]
        public async Task AdminSePrihlasiANeprihlasenyJdeNaPrihlaseni()
        {
            var anonym = await app.Klient();
            // An anonymous client is sent to the login page instead of the profile.
            var r = await anonym.GetAsync("/User/Index");
            Assert.Equal(HttpStatusCode.Redirect, r.StatusCode);
            Assert.StartsWith("/Identity/Account/Login", r.Headers.Location.PathAndQuery);

            var admin = await app.Klient(AdminEmail, AdminHeslo);
            Assert.Contains(AdminEmail, await Stranka(admin, "/Identity/Account/Manage"));
        }

        [Fact]
        public async Task ZmenaHeslaAOdhlaseni()
        {
            var uzivatel = await app.NovyUzivatel(1);
            var c = await app.Klient(uzivatel.Email);
            var url = "/Identity/Account/Manage/ChangePassword";
            // The token comes from the change-password page of this signed-in client; a Redirect
            // means the change went through.
            var r = await Post(c, url, ("Input.OldPassword", "heslo123"), ("Input.NewPassword", "noveheslo"), ("Input.ConfirmPassword", "noveheslo"), await Token(c, url));
            Assert.Equal(HttpStatusCode.Redirect, r.StatusCode);

            // Logout takes a token from the news list page; afterwards the profile redirects
            // again, and a new client signing in with the new password, which Klient checks by its
            // Redirect, sees its e-mail.
            r = await Post(c, "/Identity/Account/Logout?returnUrl=/", await Token(c, "/Aktuality/SeznamAktualit"));
            Assert.Equal(HttpStatusCode.Redirect, r.StatusCode);
            Assert.Equal(HttpStatusCode.Redirect, (await c.GetAsync("/User/Index")).StatusCode);
            Assert.Contains(uzivatel.Email, await Stranka(await app.Klient(uzivatel.Email, "noveheslo"), "/User/Index"));
        }
    }
}
