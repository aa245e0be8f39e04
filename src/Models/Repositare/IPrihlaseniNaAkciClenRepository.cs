/*
 * Contract for PrihlaseniNaAkciClen records: a full list, two lists filtered by a Guid, lookup by
 * id, and add.
 */
using System;
using System.Collections.Generic;

namespace ObviLor.Models.Repositare
{
    public interface IPrihlaseniNaAkciClenRepository
    {
        IEnumerable<PrihlaseniNaAkciClen> VsechnaPrihlaseniNaAkci();
        IEnumerable<PrihlaseniNaAkciClen> PrihlaseniNaAkci(Guid id);
        IEnumerable<PrihlaseniNaAkciClen> PrihlaseniNaAkciClen(Guid id);
        void PridaniPrihlaseni(PrihlaseniNaAkciClen prihlaseni);
        /// <summary>
        /// Removal has two overloads, chosen by argument type: the Guid id or the record itself.
        /// </summary>
        void OdebraniPrihlaseni(Guid id);
        void OdebraniPrihlaseni(PrihlaseniNaAkciClen prihlaseni);
        PrihlaseniNaAkciClen PrihlaseniNaAkciPodleId(Guid id);
    }
}
