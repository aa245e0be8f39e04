/*
 * Starts the web host. It turns on the Npgsql legacy timestamp switch before anything is built,
 * then builds the default host with Startup configuring the web app, and runs it.
 */
using System;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;

namespace ObviLor
{
    public class Program
    {
        public static void Main(string[] args)
        {
            CreateHostBuilder(args).Build().Run();
        }

        public static IHostBuilder CreateHostBuilder(string[] args)
        {
            // Aktuality ukládají místní čas (DateTime.Now), jak to Npgsql dělalo dřív.
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
            return Host.CreateDefaultBuilder(args)
                .ConfigureWebHostDefaults(webBuilder => webBuilder.UseStartup<Startup>());
        }
    }
}
