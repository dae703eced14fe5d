/*
 * Base entity with the list item ID that models fill in.
 */
namespace OfficeOne.Base
{
    public class Entity
    {
        public int ID { get; set; }
    }
}
