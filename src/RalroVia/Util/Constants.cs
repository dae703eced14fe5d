namespace RalroVia.Util
{
    /// <summary>
    /// Program opens the site collection at this root plus a slash.
    /// </summary>
    public class Constants
    {
        // The web application's root: this machine.
        public const string RootUrl = "http://localhost";
    }
}
