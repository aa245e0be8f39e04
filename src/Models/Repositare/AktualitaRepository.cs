/*
 * Reads and stages changes to Aktualita rows in the shared context; saving is left to the caller.
 * Edits copy only Nazev and Text onto the stored row, and creation stamps the date here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;

using ObviLor.Models;

namespace ObviLor.Models.Repositare
{
    public class AktualitaRepository : IAktualitaRepository
    {
        private readonly ZalberelDbContext dbContext;

        public AktualitaRepository(ZalberelDbContext dbContext)
        {
            this.dbContext = dbContext;
        }

        public Aktualita AktualitaPodleId(Guid aktualitaId) => dbContext.Aktualita.FirstOrDefault(a => a.AktualitaId == aktualitaId);

        public void EditaceAktuality(Aktualita aktualita)
        {
            Aktualita a = AktualitaPodleId(aktualita.AktualitaId);
            a.Nazev = aktualita.Nazev;
            a.Text = aktualita.Text;
            // Update marks the loaded row modified so the copied title and text are written on the
            // next save.
            dbContext.Aktualita.Update(a);

        }

        public void OdebratAktuality(Guid id)
        {
            Aktualita a = AktualitaPodleId(id);
            dbContext.Aktualita.Remove(a);
        }

        public void PridatAktualitu(Aktualita aktualita)
        {
            // The date is set from local server time at creation and is not changed by
            // EditaceAktuality.
            aktualita.Datum = DateTime.Now;
            dbContext.Aktualita.Add(aktualita);
        }

        public IEnumerable<Aktualita> VsechnyAktuality() => dbContext.Aktualita.ToList();
    }
}
