/*
 * Contract for ClenArchiv records: list all, add, and Aktualizace to update one; no lookup or
 * removal.
 */
using System.Collections.Generic;

namespace ObviLor.Models.Repositare
{
    public interface IClenArchivRepository
    {
        IEnumerable<ClenArchiv> VsichniArchivniCleni();
        void PridaniArchivnihoClena(ClenArchiv clen);
        void Aktualizace(ClenArchiv archivniClen);
    }
}
