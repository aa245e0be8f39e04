/*
 * Contract for Druzina records: list all and update one.
 */
using System.Collections.Generic;

namespace ObviLor.Models.Repositare
{
    public interface IDruzinaRepository
    {
        IEnumerable<Druzina> VsechnyDruziny();
        void UpravaDruziny(Druzina druzina);
    }
}
