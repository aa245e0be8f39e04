/*
 * Archived copy of a member that holds only its id and names.
 */
using System;

namespace ObviLor.Models
{
    public class ClenArchiv
    {
        public Guid ClenArchivId { get; set; }
        public string KrestniJmeno { get; set; }
        public string Prijmeni { get; set; }
    }
}
