using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// Defines the kinds of content a vCard record value holds.
    /// </summary>
    [ComVisible(false)]
    public enum VCardContentType
    {
        Text,

        Binary,

        DateTime,

        Agent,

        Custom
    }
}
