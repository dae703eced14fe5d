/*
 * Plain record of one agency from the DM_Agency list. ModelTests expect Title trimmed, Modified
 * read as a DateTime, a missing Code read as empty and missing flags read as false.
 */
using System;

namespace OfficeOne.VSystem.Entity
{
    public class DM_Agency : OfficeOne.Base.Entity
    {
        public string Title { get; set; }
        public DateTime Modified { get; set; }
        public string Code { get; set; }
        public int Index { get; set; }
        public bool IsActived { get; set; }
        public string Email { get; set; }
        public string SiteUrl { get; set; }
        public string DepCode { get; set; }
        public bool IsDepartSend { get; set; }
        public bool IsDepartReceive { get; set; }
        public bool IsSendVBDen { get; set; }
        public bool IsSendVBDi { get; set; }
        public bool IsSendVBTKG { get; set; }
        public bool IsGovement { get; set; }
    }
}
