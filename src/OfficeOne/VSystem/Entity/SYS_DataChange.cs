/*
 * Entity that adds nothing to the base ID.
 */
namespace OfficeOne.VSystem.Entity
{
    public class SYS_DataChange : OfficeOne.Base.Entity
    {
    }
}
