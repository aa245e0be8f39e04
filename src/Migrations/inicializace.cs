using Microsoft.EntityFrameworkCore.Migrations;

namespace ObviLor.Migrations
{
    public partial class inicializace : Migration
    {
        /// <summary>
        /// Reverses the initial migration: drops every table it created, so all members, events,
        /// sign-ups, news and user accounts are lost, not archived.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The archive and link tables go first since nothing references them.
            migrationBuilder.DropTable(
                name: "AkceArchiv");

            migrationBuilder.DropTable(
                name: "Aktualita");

            migrationBuilder.DropTable(
                name: "AspNetRoleClaims");

            migrationBuilder.DropTable(
                name: "AspNetUserClaims");

            migrationBuilder.DropTable(
                name: "AspNetUserLogins");

            migrationBuilder.DropTable(
                name: "AspNetUserRoles");

            migrationBuilder.DropTable(
                name: "AspNetUserTokens");

            migrationBuilder.DropTable(
                name: "ClenArchiv");

            migrationBuilder.DropTable(
                name: "PovolenaDruzina");

            migrationBuilder.DropTable(
                name: "PrihlaseniArchiv");

            migrationBuilder.DropTable(
                name: "PrihlaseniNaAkciClen");

            migrationBuilder.DropTable(
                name: "PrihlaseniNaAkciUzivatel");

            // Referenced tables come last. AspNetRoles goes only after AspNetRoleClaims and
            // AspNetUserRoles, and Druzina after PovolenaDruzina, because PostgreSQL rejects
            // dropping a table that foreign keys still point to.
            migrationBuilder.DropTable(
                name: "AspNetRoles");

            migrationBuilder.DropTable(
                name: "Clen");

            migrationBuilder.DropTable(
                name: "Akce");

            migrationBuilder.DropTable(
                name: "Uzivatel");

            migrationBuilder.DropTable(
                name: "Druzina");

            migrationBuilder.DropTable(
                name: "Role");
        }
    }
}
