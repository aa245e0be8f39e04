/*
 * Contract for Akce records: full and archived lists, lookup by Guid, add, removal by id, and
 * edit.
 */
using System;
using System.Collections.Generic;

namespace ObviLor.Models.Repositare
{
    public interface IAkceRepository
    {
        List<Akce> VsechnyAkce();
        List<Akce> VsechnyArchivniAkce();
        Akce AkcePodleId(Guid akceId);
        void PridatAkci(Akce akce);
        void OdebratAkci(Guid akceId);
        void EditaceAkce(Akce akce);

    }
}
