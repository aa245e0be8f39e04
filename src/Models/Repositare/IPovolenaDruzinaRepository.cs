/*
 * Contract for PovolenaDruzina records keyed by Guid, with add and remove by id, plus
 * VymazPovoleneDruzinyProAkci, which takes an akce Guid rather than a record id.
 */
using System;
using System.Collections.Generic;

namespace ObviLor.Models.Repositare
{
    public interface IPovolenaDruzinaRepository
    {
        IEnumerable<PovolenaDruzina> VsechnyPovoleneDruziny();
        PovolenaDruzina PovoleneDruzinyPodleId(Guid povolenaDruzinaId);
        void PridaniPovoleneDruziny(PovolenaDruzina povolenaDruzina);
        void OdebraniPovoleneDruziny(Guid povolenaDruzinaId);
        void VymazPovoleneDruzinyProAkci(Guid akceId);
    }
}
