/*
 * Entity for task items, adding a Status to the base Entity.
 */
using Microsoft.SharePoint;

namespace SollaVik.WindownService
{
    public class TK_Task : OfficeOne.Base.Entity
    {

        public int Status { get; set; }

        public TK_Task()
        { }
    }
}
