/*
 * Contract for Uzivatel records; UzivatelPodleId takes a nullable Guid, and AktualityController
 * scans VsichniUzivatele for the signed-in user's Guid.
 */
using System;
using System.Collections.Generic;

namespace ObviLor.Models.Repositare
{
    public interface IUzivatelRepository
    {
        IEnumerable<Uzivatel> VsichniUzivatele();
        Uzivatel UzivatelPodleId(Guid? uzivatelId);
        void OdebraniUzivatele(Guid uzivatelId);
        void EditaceUzivatele(Uzivatel uzivatel);
    }
}
