namespace RalroVia.Util
{
    /// <summary>
    /// A compile-time constant built from Constants.RootUrl; both change together.
    /// </summary>
    public class WebUrl
    {
        // The site that holds the data changes.
        public const string WebUrlTCT = Constants.RootUrl + "/tct";
    }
}
