/*
 * Contract AktualityController uses for Aktualita: it lists all items for paging and existence
 * checks, looks one up by Guid, and adds, removes and edits.
 */
using System;
using System.Collections.Generic;

namespace ObviLor.Models.Repositare
{
    public interface IAktualitaRepository
    {
        IEnumerable<Aktualita> VsechnyAktuality();
        Aktualita AktualitaPodleId(Guid aktualitaId);
        void PridatAktualitu(Aktualita aktualita);
        void OdebratAktuality(Guid aktualitaId);
        void EditaceAktuality(Aktualita aktualita);
    }
}
