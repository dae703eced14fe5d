/*
 * Draft paper entity that adds a nullable status id to the ID.
 */
namespace OfficeOne.Document.Entity
{
    public class Doc_DocumentDraftPaper : OfficeOne.Base.Entity
    {
        public int? DocStatusID { get; set; }
    }
}
