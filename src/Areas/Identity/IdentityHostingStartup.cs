/*
 * Registers ASP.NET Core Identity for the Uzivatel account type, stored through ZalberelDbContext,
 * from a hosting startup that the assembly attribute names for the web host to run.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using ObviLor.Models;

[assembly: HostingStartup(typeof(Zalberel.Areas.Identity.IdentityHostingStartup))]
namespace Zalberel.Areas.Identity
{
    public class IdentityHostingStartup : IHostingStartup
    {
        public void Configure(IWebHostBuilder builder)
        {
            builder.ConfigureServices((context, services) => {
               
                // Accounts are Uzivatel, stored through ZalberelDbContext.
                services.AddDefaultIdentity<Uzivatel>(options => {
                    // With the four Require flags below switched off, length is the only password
                    // rule; for example, "aaaaaa" is accepted and "aaaaa" is rejected.
                    options.Password.RequiredLength = 6;
                    options.Password.RequireLowercase = false;
                    options.Password.RequireUppercase = false;
                    options.Password.RequireNonAlphanumeric = false;
                    options.Password.RequireDigit = false;
                }).AddEntityFrameworkStores<ZalberelDbContext>();
            });
        }
    }
}
