/*
 * Contract for Clen records keyed by Guid, with list queries, lookup, add and edit, and removal
 * that takes the record itself.
 */
using System;
using System.Collections.Generic;

namespace ObviLor.Models.Repositare
{
    public interface IClenRepository
    {
        Clen ClenPodleId(Guid ClenId);
        List<Clen> VsichniClenove();
        List<Clen> ClenoveUzivatele(Guid ClenId);
        void OdebraniClena(Clen clen);
        void PridaniClena(Clen clen);
        void EditaceClena(Clen clen);
    }
}
