/*
 * Entity that adds nothing to the base ID.
 */
namespace OfficeOne.Document.Entity
{
    public class Doc_DocumentIn : OfficeOne.Base.Entity
    {
    }
}
