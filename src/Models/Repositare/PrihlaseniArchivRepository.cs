/*
 * Adds and lists archived registrations in the shared context; additions are stored when the
 * caller saves the context.
 */
using System.Collections.Generic;
using System.Linq;

using ObviLor.Models;
using ObviLor.Models.Repositare;
using Microsoft.EntityFrameworkCore;

namespace ObviLor.Models.Repositare
{
    public class PrihlaseniArchivRepository : IPrihlaseniArchivRepository
    {
        private readonly ZalberelDbContext dbContext;

        public PrihlaseniArchivRepository(ZalberelDbContext dbContext)
        {
            this.dbContext = dbContext;
        }

        public void PridaniArchivnihoPrihlaseni(PrihlaseniArchiv prihlaseniArchiv)
        {
            dbContext.PrihlaseniArchiv.Add(prihlaseniArchiv);
        }

        public IEnumerable<PrihlaseniArchiv> VsechnaArchivniPrihlaseni()=> dbContext.PrihlaseniArchiv.ToList();

        
    }
}
