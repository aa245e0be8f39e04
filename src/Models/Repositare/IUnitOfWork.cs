/*
 * Gathers one repository per record type behind a single object that also has Commit.
 * AktualityController takes its repositories from here and calls Commit after each add, remove or
 * edit it makes. The properties have setters, so any repository can be replaced on the object.
 */
namespace ObviLor.Models.Repositare
{
    public interface IUnitOfWork
    {
        IAkceRepository AkceRepository { get; set; }
        IAktualitaRepository AktualitaRepository { get; set; }
        IClenArchivRepository ClenArchivRepository { get; set; }
        IClenRepository ClenRepository { get; set; }
        IDruzinaRepository DruzinaRepository { get; set; }
        IPovolenaDruzinaRepository PovolenaDruzinaRepository { get; set; }
        IPrihlaseniArchivRepository PrihlaseniArchivRepository { get; set; }
        IPrihlaseniNaAkciClenRepository PrihlaseniNaAkciClenRepository { get; set; }
        IPrihlaseniNaAkciUzivatelRepository PrihlaseniNaAkciUzivatelRepository { get; set; }
        IRoleRepository RoleRepository { get; set; }
        IUzivatelRepository UzivatelRepository { get; set; }
        void Commit();
    }
}
