using System.Net;
using System.Threading.Tasks;
using Xunit;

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
            var r = await anonym.GetAsync("/User/Index");
            Assert.Equal(HttpStatusCode.Redirect, r.StatusCode);
            Assert.StartsWith("/Identity/Account/Login", r.Headers.Location.PathAndQuery);

            var admin = await app.Klient(Aplikace.AdminEmail, Aplikace.AdminHeslo);
            var manage = await admin.GetStringAsync("/Identity/Account/Manage");
            Assert.Contains(Aplikace.AdminEmail, manage);
        }
    }
}
