/*
 * Contract for PrihlaseniNaAkciUzivatel records with the same shape as the Clen variant: a full
 * list, two Guid-filtered lists, lookup and add.
 */
using System;
using System.Collections.Generic;

namespace ObviLor.Models.Repositare
{
    public interface IPrihlaseniNaAkciUzivatelRepository
    {
        IEnumerable<PrihlaseniNaAkciUzivatel> VsechnaPrihlaseniNaAkci();
        IEnumerable<PrihlaseniNaAkciUzivatel> PrihlaseniNaAkci(Guid id);
        IEnumerable<PrihlaseniNaAkciUzivatel> PrihlaseniNaAkciUzivatele(Guid id);
        void PridaniPrihlaseni(PrihlaseniNaAkciUzivatel prihlaseni);
        /// <summary>
        /// Removal has two overloads, chosen by argument type: the Guid id or the record itself.
        /// </summary>
        void OdebraniPrihlaseni(Guid id);
        void OdebraniPrihlaseni(PrihlaseniNaAkciUzivatel prihlaseni);
        PrihlaseniNaAkciUzivatel PrihlaseniNaAkciPodleId(Guid id);
    }
}
