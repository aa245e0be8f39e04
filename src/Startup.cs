using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using ObviLor.Models;
using ObviLor.Models.Repositare;

namespace ObviLor
{
    /// <summary>
    /// Sets up services and the request pipeline for the club web application.
    /// </summary>
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            //databaze 
            services.AddEntityFrameworkNpgsql().AddDbContext<ZalberelDbContext>(
                    options => options.UseNpgsql(Configuration.GetConnectionString("ZalberelConnection")),
                    ServiceLifetime.Scoped,
                    ServiceLifetime.Scoped
            );

            // Consent is required on every request, so non-essential cookies are withheld until
            // the user accepts the cookie policy.
            services.Configure<CookiePolicyOptions>(options =>
            {
                // This lambda determines whether user consent for non-essential cookies is needed for a given request.
                options.CheckConsentNeeded = context => true;
                options.MinimumSameSitePolicy = SameSiteMode.None;
                // SameSite=None without Secure is refused by browsers over http, so the consent
                // cookie keeps Lax.
                options.ConsentCookie.SameSite = SameSiteMode.Lax;
            });




            services.AddMvc()
                    .SetCompatibilityVersion(CompatibilityVersion.Version_3_0);


            // Endpoint routing is switched off because the pipeline below uses UseMvc with a route
            // table, which requires it to be off.
            services.AddMvc(option => option.EnableEndpointRouting = false);

            // Add my repository
            services.AddTransient<IAktualitaRepository, AktualitaRepository>();
            // The repositories are transient, but each resolves the scoped ZalberelDbContext, so
            // all of them share one context within a request.
            services.AddTransient<IAkceRepository, AkceRepository>();
            services.AddTransient<IUzivatelRepository, UzivatelRepository>();
            services.AddTransient<IClenRepository, ClenRepository>();
            services.AddTransient<IPovolenaDruzinaRepository, PovolenaDruzinaRepository>();
            services.AddTransient<IDruzinaRepository, DruzinaRepository>();
            services.AddTransient<IPrihlaseniNaAkciUzivatelRepository, PrihlaseniNaAkciUzivatelRepository>();
            services.AddTransient<IPrihlaseniNaAkciClenRepository, PrihlaseniNaAkciClenRepository>();
            services.AddTransient<IPrihlaseniArchivRepository, PrihlaseniArchivRepository>();
            services.AddTransient<IClenArchivRepository, ClenArchivRepository>();
            services.AddTransient<IRoleRepository, RoleRepository>();

            // Register Unit of work
            services.AddTransient<IUnitOfWork, UnitOfWork>();

            // Registered as a singleton because the accessor reads the current action through
            // per-request async context rather than holding state itself.
            services.AddSingleton<IActionContextAccessor, ActionContextAccessor>();


            // TempData is stored in session state, so AddSession and UseSession are both needed or
            // TempData reads and writes fail.
            services.AddMvc()
                    .AddSessionStateTempDataProvider();
            // The session cookie is essential, so TempData messages work before the cookie consent too.
            services.AddSession(options => options.Cookie.IsEssential = true);
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }

            app.UseStaticFiles();

            app.UseStaticFiles();

            // Session must come before MVC in the pipeline so that controllers and TempData can
            // read it.
            app.UseSession();
            app.UseCookiePolicy();

            // Authentication runs before MVC so the user identity is set when actions run.
            app.UseAuthentication();



            // With no controller or action in the URL, requests go to Home/Index, and the id
            // segment is optional.
            app.UseMvc(routes =>
            {
                routes.MapRoute(
                    name: "default",
                    template: "{controller=Home}/{action=Index}/{id?}");
            });
        }
    }
}
