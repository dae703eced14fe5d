/*
 * Holds a composite date format string and the conversion kind models use by default.
 */
namespace OfficeOne.Base
{
    public class BaseConst
    {
        public const string SPDateFormat = "{0:yyyy-MM-ddTHH:mm:ssZ}";

        public enum ConvertType
        {
            Full
        }
    }
}
