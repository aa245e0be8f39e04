/*
 * Entity Framework context combining the Identity tables, keyed by Guid, with the application's
 * sets. Model creation keeps the Identity configuration and maps users to the Uzivatel table;
 * every repository shares one instance.
 */
using System;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;

namespace ObviLor.Models
{
    public class ZalberelDbContext : IdentityDbContext<Uzivatel, IdentityRole<Guid>, Guid>
    {
        public ZalberelDbContext(DbContextOptions<ZalberelDbContext> options) : base(options) { }
        protected override void OnModelCreating(ModelBuilder builder)
        {
            // Identity's table and key configuration must run first; the mapping below then
            // overrides its user table name.
            base.OnModelCreating(builder);
            // Stores users in a Uzivatel table instead of the Identity default name.
            builder.Entity<Uzivatel>().ToTable("Uzivatel");
        }
        public DbSet<Akce> Akce { get; set; }
        public DbSet<Aktualita> Aktualita { get; set; }
        public DbSet<ClenArchiv> ClenArchiv { get; set; }
        public DbSet<Uzivatel> Uzivatel { get; set; }
        public DbSet<Druzina> Druzina { get; set; }
        public DbSet<Clen> Clen { get; set; }
        public DbSet<Role> Role { get; set; }
        public DbSet<PovolenaDruzina> PovolenaDruzina { get; set; }
        public DbSet<PrihlaseniNaAkciClen> PrihlaseniNaAkciClen { get; set; }
        public DbSet<PrihlaseniNaAkciUzivatel> PrihlaseniNaAkciUzivatel { get; set; }
        public DbSet<PrihlaseniArchiv> PrihlaseniArchiv { get; set; }
    }
}
