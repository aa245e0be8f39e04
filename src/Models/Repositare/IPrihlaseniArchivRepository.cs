/*
 * Contract for PrihlaseniArchiv records that only adds entries and lists them all.
 */
using System.Collections.Generic;

namespace ObviLor.Models.Repositare
{
    public interface IPrihlaseniArchivRepository
    {
        void PridaniArchivnihoPrihlaseni(PrihlaseniArchiv archivniprihlasen);
        IEnumerable<PrihlaseniArchiv> VsechnaArchivniPrihlaseni();

    }
}
