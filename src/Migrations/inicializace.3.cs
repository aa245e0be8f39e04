using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using ObviLor.Models;

namespace ObviLor.Migrations
{
    public partial class inicializace : Migration
    {
    }
}
