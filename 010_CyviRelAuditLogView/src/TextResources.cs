namespace CyviRel.ComplianceKit.Resources
{
    /// <summary>
    /// The compliance kit's texts that this part shows.
    /// </summary>
    public static class TextResources
    {
        public static string NoAccess
        {
            get { return "No access to the event log."; }
        }
    }
}
