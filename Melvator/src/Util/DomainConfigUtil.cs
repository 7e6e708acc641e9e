namespace Melvator.Util
{
    public static class DomainConfigUtil
    {
        /// <summary>
        /// The domain information that ISettings.GetDomainInfo hands out.
        /// </summary>
        public class DomainInfo
        {
        }
    }
}
