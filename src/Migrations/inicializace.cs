/*
 * Builds the application's PostgreSQL schema in one EF Core migration and seeds it. Up creates the
 * model tables alongside the ASP.NET Core Identity tables, with Uzivatel acting as the user table
 * that the AspNetUser* tables point at. It then adds indexes and the foreign keys into Uzivatel,
 * and last inserts fixed Role and Druzina rows and one account. Operations run in the order
 * written, so each table must exist before any constraint that names it. Uzivatel and Druzina
 * reference each other, which is why the keys into Uzivatel wait until it exists. Down drops the
 * two keys that would block its order and then every table, which also removes the seeded rows.
 */
using System;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using ObviLor.Models;

namespace ObviLor.Migrations
{
    public partial class inicializace : Migration
    {
        /// <summary>
        /// Creates the schema that EF derives from ZalberelDbContext, the AkceArchiv table that
        /// Down drops, and the rows that the code's numeric ids name, with a first admin account.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The uuid key has no database default, so every insert must supply its value; the
            // same holds for every other Guid key in this migration.
            migrationBuilder.CreateTable(
                name: "AkceArchiv",
                columns: table => new
                {
                    AkceArchivId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AkceArchiv", x => x.AkceArchivId);
                });

            // Identity roles keyed by uuid; this table is separate from the integer-keyed Role
            // table that Uzivatel.RoleId points at, so a user's Role row and any AspNetUserRoles
            // rows are stored independently of each other.
            migrationBuilder.CreateTable(
                name: "AspNetRoles",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "character varying(256)", maxLength: 256, nullable: true),
                    NormalizedName = table.Column<string>(type: "character varying(256)", maxLength: 256, nullable: true),
                    ConcurrencyStamp = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AspNetRoles", x => x.Id);
                });

            // Both name columns are nullable text with no length cap, unlike Clen, where both are
            // required and limited to 25 characters.
            migrationBuilder.CreateTable(
                name: "ClenArchiv",
                columns: table => new
                {
                    ClenArchivId = table.Column<Guid>(type: "uuid", nullable: false),
                    KrestniJmeno = table.Column<string>(type: "text", nullable: true),
                    Prijmeni = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ClenArchiv", x => x.ClenArchivId);
                });

            // The key is an identity column generated by default rather than always, which is what
            // lets the InsertData near the end of Up write ids 1 to 4 explicitly.
            migrationBuilder.CreateTable(
                name: "Role",
                columns: table => new
                {
                    RoleId = table.Column<int>(type: "integer", nullable: false)
                        .Annotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.IdentityByDefaultColumn),
                    Nazev = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Role", x => x.RoleId);
                });

            // Role claims cascade with their AspNetRoles row, so deleting a role removes its
            // claims in the same statement; the key is declared inline because AspNetRoles already
            // exists at this point.
            migrationBuilder.CreateTable(
                name: "AspNetRoleClaims",
                columns: table => new
                {
                    Id = table.Column<int>(type: "integer", nullable: false)
                        .Annotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.IdentityByDefaultColumn),
                    RoleId = table.Column<Guid>(type: "uuid", nullable: false),
                    ClaimType = table.Column<string>(type: "text", nullable: true),
                    ClaimValue = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AspNetRoleClaims", x => x.Id);
                    table.ForeignKey(
                        name: "FK_AspNetRoleClaims_AspNetRoles_RoleId",
                        column: x => x.RoleId,
                        principalTable: "AspNetRoles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The event date is split into three columns: DenKonani and RokKonani are integers and
            // MesicKonani is free text, so the database checks neither range nor format, and for
            // example day 31 with any month string is accepted. The three text columns are
            // required and capped at 100, 500 and 10000 characters, while Stitek is optional.
            // AutorId gets its key to Uzivatel later in Up, once that table exists.
            migrationBuilder.CreateTable(
                name: "Akce",
                columns: table => new
                {
                    AkceId = table.Column<Guid>(type: "uuid", nullable: false),
                    Nazev = table.Column<string>(type: "character varying(100)", maxLength: 100, nullable: false),
                    KratkyPopis = table.Column<string>(type: "character varying(500)", maxLength: 500, nullable: false),
                    DlouhyPopis = table.Column<string>(type: "character varying(10000)", maxLength: 10000, nullable: false),
                    DenKonani = table.Column<int>(type: "integer", nullable: false),
                    MesicKonani = table.Column<string>(type: "text", nullable: false),
                    RokKonani = table.Column<int>(type: "integer", nullable: false),
                    Stitek = table.Column<string>(type: "text", nullable: true),
                    AutorId = table.Column<Guid>(type: "uuid", nullable: false),
                    ArchivniAkce = table.Column<bool>(type: "boolean", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Akce", x => x.AkceId);
                });

            // Both keys cascade, so deleting the referenced row on either side also deletes the
            // matching rows here.
            migrationBuilder.CreateTable(
                name: "PrihlaseniArchiv",
                columns: table => new
                {
                    PrihlaseniArchivId = table.Column<Guid>(type: "uuid", nullable: false),
                    AkceArchivId = table.Column<Guid>(type: "uuid", nullable: false),
                    ClenArchivId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PrihlaseniArchiv", x => x.PrihlaseniArchivId);
                    table.ForeignKey(
                        name: "FK_PrihlaseniArchiv_Akce_AkceArchivId",
                        column: x => x.AkceArchivId,
                        principalTable: "Akce",
                        principalColumn: "AkceId",
                        onDelete: ReferentialAction.Cascade);
                    // This key is the first thing Down drops, because Down removes ClenArchiv
                    // before it removes this table.
                    table.ForeignKey(
                        name: "FK_PrihlaseniArchiv_ClenArchiv_ClenArchivId",
                        column: x => x.ClenArchivId,
                        principalTable: "ClenArchiv",
                        principalColumn: "ClenArchivId",
                        onDelete: ReferentialAction.Cascade);
                });

            // Datum is a timestamp without time zone, so no offset is stored with it; LockoutEnd
            // on Uzivatel, by contrast, is stored with time zone.
            migrationBuilder.CreateTable(
                name: "Aktualita",
                columns: table => new
                {
                    AktualitaId = table.Column<Guid>(type: "uuid", nullable: false),
                    Nazev = table.Column<string>(type: "character varying(100)", maxLength: 100, nullable: false),
                    Text = table.Column<string>(type: "character varying(1000)", maxLength: 1000, nullable: false),
                    Datum = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    AutorId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Aktualita", x => x.AktualitaId);
                });

            // Created without its key to Uzivatel; that key is added after Uzivatel exists,
            // together with those of the other AspNetUser* tables.
            migrationBuilder.CreateTable(
                name: "AspNetUserClaims",
                columns: table => new
                {
                    Id = table.Column<int>(type: "integer", nullable: false)
                        .Annotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.IdentityByDefaultColumn),
                    UserId = table.Column<Guid>(type: "uuid", nullable: false),
                    ClaimType = table.Column<string>(type: "text", nullable: true),
                    ClaimValue = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AspNetUserClaims", x => x.Id);
                });

            // The composite key (LoginProvider, ProviderKey) lets one external login belong to at
            // most one user; both parts are capped at 128 characters.
            migrationBuilder.CreateTable(
                name: "AspNetUserLogins",
                columns: table => new
                {
                    LoginProvider = table.Column<string>(type: "character varying(128)", maxLength: 128, nullable: false),
                    ProviderKey = table.Column<string>(type: "character varying(128)", maxLength: 128, nullable: false),
                    ProviderDisplayName = table.Column<string>(type: "text", nullable: true),
                    UserId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AspNetUserLogins", x => new { x.LoginProvider, x.ProviderKey });
                });

            // The key (UserId, RoleId) prevents assigning the same role to a user twice. RoleId's
            // foreign key is declared inline because AspNetRoles already exists, while UserId's
            // key has to wait for Uzivatel.
            migrationBuilder.CreateTable(
                name: "AspNetUserRoles",
                columns: table => new
                {
                    UserId = table.Column<Guid>(type: "uuid", nullable: false),
                    RoleId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AspNetUserRoles", x => new { x.UserId, x.RoleId });
                    table.ForeignKey(
                        name: "FK_AspNetUserRoles_AspNetRoles_RoleId",
                        column: x => x.RoleId,
                        principalTable: "AspNetRoles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The key (UserId, LoginProvider, Name) allows one stored token per user, provider and
            // name, so a second token with the same triple has to replace the first rather than be
            // inserted beside it.
            migrationBuilder.CreateTable(
                name: "AspNetUserTokens",
                columns: table => new
                {
                    UserId = table.Column<Guid>(type: "uuid", nullable: false),
                    LoginProvider = table.Column<string>(type: "character varying(128)", maxLength: 128, nullable: false),
                    Name = table.Column<string>(type: "character varying(128)", maxLength: 128, nullable: false),
                    Value = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AspNetUserTokens", x => new { x.UserId, x.LoginProvider, x.Name });
                });

            // SpravceId is required and DruzinaId is optional; neither gets a key here, because
            // Druzina is created after this table and Uzivatel later still.
            migrationBuilder.CreateTable(
                name: "Clen",
                columns: table => new
                {
                    ClenId = table.Column<Guid>(type: "uuid", nullable: false),
                    KrestniJmeno = table.Column<string>(type: "character varying(25)", maxLength: 25, nullable: false),
                    Prijmeni = table.Column<string>(type: "character varying(25)", maxLength: 25, nullable: false),
                    SpravceId = table.Column<Guid>(type: "uuid", nullable: false),
                    Prihlasen = table.Column<bool>(type: "boolean", nullable: false),
                    DruzinaId = table.Column<int>(type: "integer", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Clen", x => x.ClenId);
                });

            // Only the separate Guid key is unique, so the same AkceId and ClenId pair can be
            // stored more than once. Deleting either side cascades to these rows.
            migrationBuilder.CreateTable(
                name: "PrihlaseniNaAkciClen",
                columns: table => new
                {
                    PrihlaseniNaAkciClenId = table.Column<Guid>(type: "uuid", nullable: false),
                    AkceId = table.Column<Guid>(type: "uuid", nullable: false),
                    ClenId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PrihlaseniNaAkciClen", x => x.PrihlaseniNaAkciClenId);
                    table.ForeignKey(
                        name: "FK_PrihlaseniNaAkciClen_Akce_AkceId",
                        column: x => x.AkceId,
                        principalTable: "Akce",
                        principalColumn: "AkceId",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_PrihlaseniNaAkciClen_Clen_ClenId",
                        column: x => x.ClenId,
                        principalTable: "Clen",
                        principalColumn: "ClenId",
                        onDelete: ReferentialAction.Cascade);
                });

            // VedouciDruzinyId is nullable, and its key to Uzivatel is added only at the end,
            // because Uzivatel in turn references Druzina.
            migrationBuilder.CreateTable(
                name: "Druzina",
                columns: table => new
                {
                    DruzinaId = table.Column<int>(type: "integer", nullable: false)
                        .Annotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.IdentityByDefaultColumn),
                    Nazev = table.Column<string>(type: "text", nullable: true),
                    Informace = table.Column<string>(type: "text", nullable: true),
                    VedouciDruzinyId = table.Column<Guid>(type: "uuid", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Druzina", x => x.DruzinaId);
                });

            // DruzinaId is an integer to match Druzina's identity key; both keys cascade, so
            // removing either the Akce or the Druzina removes the permission row.
            migrationBuilder.CreateTable(
                name: "PovolenaDruzina",
                columns: table => new
                {
                    PovolenaDruzinaId = table.Column<Guid>(type: "uuid", nullable: false),
                    DruzinaId = table.Column<int>(type: "integer", nullable: false),
                    AkceId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PovolenaDruzina", x => x.PovolenaDruzinaId);
                    table.ForeignKey(
                        name: "FK_PovolenaDruzina_Akce_AkceId",
                        column: x => x.AkceId,
                        principalTable: "Akce",
                        principalColumn: "AkceId",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_PovolenaDruzina_Druzina_DruzinaId",
                        column: x => x.DruzinaId,
                        principalTable: "Druzina",
                        principalColumn: "DruzinaId",
                        onDelete: ReferentialAction.Cascade);
                });

            // Adds KrestniJmeno and Prijmeni (required, at most 25 characters), a required integer
            // RoleId and an optional DruzinaId to the standard Identity user columns.
            migrationBuilder.CreateTable(
                name: "Uzivatel",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    KrestniJmeno = table.Column<string>(type: "character varying(25)", maxLength: 25, nullable: false),
                    Prijmeni = table.Column<string>(type: "character varying(25)", maxLength: 25, nullable: false),
                    RoleId = table.Column<int>(type: "integer", nullable: false),
                    DruzinaId = table.Column<int>(type: "integer", nullable: true),
                    UserName = table.Column<string>(type: "character varying(256)", maxLength: 256, nullable: true),
                    NormalizedUserName = table.Column<string>(type: "character varying(256)", maxLength: 256, nullable: true),
                    Email = table.Column<string>(type: "character varying(256)", maxLength: 256, nullable: true),
                    NormalizedEmail = table.Column<string>(type: "character varying(256)", maxLength: 256, nullable: true),
                    EmailConfirmed = table.Column<bool>(type: "boolean", nullable: false),
                    PasswordHash = table.Column<string>(type: "text", nullable: true),
                    SecurityStamp = table.Column<string>(type: "text", nullable: true),
                    ConcurrencyStamp = table.Column<string>(type: "text", nullable: true),
                    PhoneNumber = table.Column<string>(type: "text", nullable: true),
                    PhoneNumberConfirmed = table.Column<bool>(type: "boolean", nullable: false),
                    TwoFactorEnabled = table.Column<bool>(type: "boolean", nullable: false),
                    LockoutEnd = table.Column<DateTimeOffset>(type: "timestamp with time zone", nullable: true),
                    LockoutEnabled = table.Column<bool>(type: "boolean", nullable: false),
                    AccessFailedCount = table.Column<int>(type: "integer", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Uzivatel", x => x.Id);
                    // No onDelete is given, so this key uses the EF default of NoAction: a Druzina
                    // still referenced by a user cannot be deleted until those users' DruzinaId is
                    // changed or cleared.
                    table.ForeignKey(
                        name: "FK_Uzivatel_Druzina_DruzinaId",
                        column: x => x.DruzinaId,
                        principalTable: "Druzina",
                        principalColumn: "DruzinaId");
                    // Cascade: deleting a Role row deletes every Uzivatel holding it, and that
                    // carries on through the cascading keys into Akce, Aktualita, Clen, the
                    // Identity rows and the sign-ups. The whole statement fails instead if one of
                    // those users still leads a Druzina, because that key is NoAction.
                    table.ForeignKey(
                        name: "FK_Uzivatel_Role_RoleId",
                        column: x => x.RoleId,
                        principalTable: "Role",
                        principalColumn: "RoleId",
                        onDelete: ReferentialAction.Cascade);
                });

            // A user's sign-up for an Akce; it disappears when either the Akce or the Uzivatel is
            // deleted.
            migrationBuilder.CreateTable(
                name: "PrihlaseniNaAkciUzivatel",
                columns: table => new
                {
                    PrihlaseniNaAkciUzivatelId = table.Column<Guid>(type: "uuid", nullable: false),
                    AkceId = table.Column<Guid>(type: "uuid", nullable: false),
                    UzivatelId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PrihlaseniNaAkciUzivatel", x => x.PrihlaseniNaAkciUzivatelId);
                    table.ForeignKey(
                        name: "FK_PrihlaseniNaAkciUzivatel_Akce_AkceId",
                        column: x => x.AkceId,
                        principalTable: "Akce",
                        principalColumn: "AkceId",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_PrihlaseniNaAkciUzivatel_Uzivatel_UzivatelId",
                        column: x => x.UzivatelId,
                        principalTable: "Uzivatel",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // PostgreSQL does not index referencing columns on its own, so each foreign key column
            // gets an index here; these also serve the lookups that cascading deletes perform.
            migrationBuilder.CreateIndex(
                name: "IX_Akce_AutorId",
                table: "Akce",
                column: "AutorId");

            migrationBuilder.CreateIndex(
                name: "IX_Aktualita_AutorId",
                table: "Aktualita",
                column: "AutorId");

            migrationBuilder.CreateIndex(
                name: "IX_AspNetRoleClaims_RoleId",
                table: "AspNetRoleClaims",
                column: "RoleId");

            // Unique, so two roles whose normalized names match cannot both exist; PostgreSQL
            // treats NULLs as distinct, so rows without a name do not collide with each other.
            migrationBuilder.CreateIndex(
                name: "RoleNameIndex",
                table: "AspNetRoles",
                column: "NormalizedName",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_AspNetUserClaims_UserId",
                table: "AspNetUserClaims",
                column: "UserId");

            migrationBuilder.CreateIndex(
                name: "IX_AspNetUserLogins_UserId",
                table: "AspNetUserLogins",
                column: "UserId");

            migrationBuilder.CreateIndex(
                name: "IX_AspNetUserRoles_RoleId",
                table: "AspNetUserRoles",
                column: "RoleId");

            migrationBuilder.CreateIndex(
                name: "IX_Clen_DruzinaId",
                table: "Clen",
                column: "DruzinaId");

            migrationBuilder.CreateIndex(
                name: "IX_Clen_SpravceId",
                table: "Clen",
                column: "SpravceId");

            // Unique, so one user can lead at most one Druzina; because NULLs count as distinct,
            // the four seeded Druzina rows with no leader can coexist.
            migrationBuilder.CreateIndex(
                name: "IX_Druzina_VedouciDruzinyId",
                table: "Druzina",
                column: "VedouciDruzinyId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_PovolenaDruzina_AkceId",
                table: "PovolenaDruzina",
                column: "AkceId");

            migrationBuilder.CreateIndex(
                name: "IX_PovolenaDruzina_DruzinaId",
                table: "PovolenaDruzina",
                column: "DruzinaId");

            migrationBuilder.CreateIndex(
                name: "IX_PrihlaseniArchiv_AkceArchivId",
                table: "PrihlaseniArchiv",
                column: "AkceArchivId");

            migrationBuilder.CreateIndex(
                name: "IX_PrihlaseniArchiv_ClenArchivId",
                table: "PrihlaseniArchiv",
                column: "ClenArchivId");

            migrationBuilder.CreateIndex(
                name: "IX_PrihlaseniNaAkciClen_AkceId",
                table: "PrihlaseniNaAkciClen",
                column: "AkceId");

            migrationBuilder.CreateIndex(
                name: "IX_PrihlaseniNaAkciClen_ClenId",
                table: "PrihlaseniNaAkciClen",
                column: "ClenId");

            migrationBuilder.CreateIndex(
                name: "IX_PrihlaseniNaAkciUzivatel_AkceId",
                table: "PrihlaseniNaAkciUzivatel",
                column: "AkceId");

            migrationBuilder.CreateIndex(
                name: "IX_PrihlaseniNaAkciUzivatel_UzivatelId",
                table: "PrihlaseniNaAkciUzivatel",
                column: "UzivatelId");

            // Not unique, so two accounts can share an email at the database level; only the
            // normalized user name is unique, through UserNameIndex.
            migrationBuilder.CreateIndex(
                name: "EmailIndex",
                table: "Uzivatel",
                column: "NormalizedEmail");

            migrationBuilder.CreateIndex(
                name: "IX_Uzivatel_DruzinaId",
                table: "Uzivatel",
                column: "DruzinaId");

            migrationBuilder.CreateIndex(
                name: "IX_Uzivatel_RoleId",
                table: "Uzivatel",
                column: "RoleId");

            // Identity looks users up by NormalizedUserName, so the seeded account below fills
            // this column itself, since InsertData goes around any normalization that UserManager
            // would do.
            migrationBuilder.CreateIndex(
                name: "UserNameIndex",
                table: "Uzivatel",
                column: "NormalizedUserName",
                unique: true);

            // Uzivatel exists now, so the keys into it can be added. For example, deleting a user
            // deletes that user's Akce rows, which in turn deletes each such event's
            // PovolenaDruzina and sign-up rows.
            migrationBuilder.AddForeignKey(
                name: "FK_Akce_Uzivatel_AutorId",
                table: "Akce",
                column: "AutorId",
                principalTable: "Uzivatel",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Aktualita_Uzivatel_AutorId",
                table: "Aktualita",
                column: "AutorId",
                principalTable: "Uzivatel",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_AspNetUserClaims_Uzivatel_UserId",
                table: "AspNetUserClaims",
                column: "UserId",
                principalTable: "Uzivatel",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_AspNetUserLogins_Uzivatel_UserId",
                table: "AspNetUserLogins",
                column: "UserId",
                principalTable: "Uzivatel",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_AspNetUserRoles_Uzivatel_UserId",
                table: "AspNetUserRoles",
                column: "UserId",
                principalTable: "Uzivatel",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_AspNetUserTokens_Uzivatel_UserId",
                table: "AspNetUserTokens",
                column: "UserId",
                principalTable: "Uzivatel",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // No onDelete is given, so NoAction applies: Clen rows that still point at a Druzina
            // keep it from being deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_Clen_Druzina_DruzinaId",
                table: "Clen",
                column: "DruzinaId",
                principalTable: "Druzina",
                principalColumn: "DruzinaId");

            // Cascade: deleting the user named in SpravceId deletes that user's Clen rows and,
            // through the key from PrihlaseniNaAkciClen, those members' sign-ups.
            migrationBuilder.AddForeignKey(
                name: "FK_Clen_Uzivatel_SpravceId",
                table: "Clen",
                column: "SpravceId",
                principalTable: "Uzivatel",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Closes the cycle between Druzina and Uzivatel. With NoAction, a user who leads a
            // Druzina cannot be deleted until VedouciDruzinyId is cleared, and Down has to drop
            // this key first.
            migrationBuilder.AddForeignKey(
                name: "FK_Druzina_Uzivatel_VedouciDruzinyId",
                table: "Druzina",
                column: "VedouciDruzinyId",
                principalTable: "Uzivatel",
                principalColumn: "Id");

            // Role a družiny, jak je kód porovnává podle čísla.
            migrationBuilder.InsertData(
                table: "Role",
                columns: new[] { "RoleId", "Nazev" },
                columnTypes: new[] { "integer", "text" },
                values: new object[,] { { 1, "člen" }, { 2, "rodič" }, { 3, "vedoucí" }, { 4, "admin" } });

            // Only Nazev is given, so Informace and VedouciDruzinyId stay NULL for all four rows,
            // which the unique leader index allows.
            migrationBuilder.InsertData(
                table: "Druzina",
                columns: new[] { "DruzinaId", "Nazev" },
                columnTypes: new[] { "integer", "text" },
                values: new object[,] { { 1, "Modrásci" }, { 2, "Fialky" }, { 3, "Delfíni" }, { 4, "Chobotnice" } });

            // První účet s rolí admin, aby se měl kdo přihlásit.
            var adminId = new Guid("0a0a0a0a-0000-0000-0000-000000000001");
            // Role row 4 has to be inserted before this row because FK_Uzivatel_Role_RoleId checks
            // it. Unlisted columns such as DruzinaId, PhoneNumber and LockoutEnd stay NULL. The
            // normalized columns are upper-case copies written by hand, and EmailConfirmed is
            // true. The hash is computed each time Up builds its operations; the default
            // PasswordHasher does not read its user argument, so null is passed, and its random
            // salt gives a different hash each run. The security stamp uses the "N" Guid format
            // (32 hex digits, no hyphens), while the concurrency stamp uses the hyphenated
            // default.
            migrationBuilder.InsertData(
                table: "Uzivatel",
                columns: new[] { "Id", "KrestniJmeno", "Prijmeni", "RoleId", "UserName", "NormalizedUserName", "Email", "NormalizedEmail",
                    "EmailConfirmed", "PasswordHash", "SecurityStamp", "ConcurrencyStamp", "PhoneNumberConfirmed", "TwoFactorEnabled", "LockoutEnabled", "AccessFailedCount" },
                columnTypes: new[] { "uuid", "character varying(25)", "character varying(25)", "integer", "character varying(256)", "character varying(256)", "character varying(256)", "character varying(256)",
                    "boolean", "text", "text", "text", "boolean", "boolean", "boolean", "integer" },
                values: new object[] { adminId, "Admin", "Admin", 4, "admin@obvilor.example", "ADMIN@OBVILOR.EXAMPLE", "admin@obvilor.example", "ADMIN@OBVILOR.EXAMPLE",
                    true, new PasswordHasher<Uzivatel>().HashPassword(null, "admin123"), Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString(), false, false, true, 0 });

            // The archive row reuses adminId as its key, so it and the account share one Guid,
            // with the same names.
            migrationBuilder.InsertData(
                table: "ClenArchiv",
                columns: new[] { "ClenArchivId", "KrestniJmeno", "Prijmeni" },
                columnTypes: new[] { "uuid", "text", "text" },
                values: new object[] { adminId, "Admin", "Admin" });
        }

        /// <summary>
        /// Each referencing table is dropped before the table it references. Dropping a table also
        /// drops its own keys and indexes, so only two keys need an explicit DropForeignKey, and
        /// the seeded rows go with their tables without any DeleteData.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The two foreign keys that point back (PrihlaseniArchiv to ClenArchiv, Druzina to
            // Uzivatel) go first, so that every table below can be dropped in its turn.
            migrationBuilder.DropForeignKey(
                name: "FK_PrihlaseniArchiv_ClenArchiv_ClenArchivId",
                table: "PrihlaseniArchiv");

            migrationBuilder.DropForeignKey(
                name: "FK_Druzina_Uzivatel_VedouciDruzinyId",
                table: "Druzina");

            // Nothing in this schema references AkceArchiv, so it can go first.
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

            // AspNetRoles can go now that AspNetRoleClaims and AspNetUserRoles, the only tables
            // that reference it, are gone.
            migrationBuilder.DropTable(
                name: "AspNetRoles");

            // Clen follows PrihlaseniNaAkciClen, the one table that pointed at it.
            migrationBuilder.DropTable(
                name: "Clen");

            // Akce can go because PovolenaDruzina, PrihlaseniArchiv and both sign-up tables, each
            // of which referenced it, were dropped above.
            migrationBuilder.DropTable(
                name: "Akce");

            // Every table with a key into Uzivatel is gone and the key from Druzina was dropped at
            // the start; dropping Uzivatel takes its own keys to Druzina and Role with it.
            migrationBuilder.DropTable(
                name: "Uzivatel");

            // Druzina is dropped after Uzivatel, Clen and PovolenaDruzina, which all referenced
            // it.
            migrationBuilder.DropTable(
                name: "Druzina");

            // Role goes last, because Uzivatel was the only table that referenced it.
            migrationBuilder.DropTable(
                name: "Role");
        }
    }
}
