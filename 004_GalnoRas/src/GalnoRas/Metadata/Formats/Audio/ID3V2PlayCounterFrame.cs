using System.Runtime.InteropServices;
namespace GalnoRas.Metadata.Formats.Audio
{
    /// <summary>
    /// Represents a Play counter frame
    /// </summary>
    [ComVisible(false)]
    public sealed class ID3V2PlayCounterFrame : ID3V2TagFrame
    {
        internal ID3V2PlayCounterFrame(ulong value)
            : base("PCNT")
        {
            // Stored as long: counts above long.MaxValue turn negative here, and the cast in Value
            // restores them; a missing value reads as 0.
            SetValue("PcntValue", (long)value);
        }
        /// <summary>
        /// The play counter value
        /// </summary>
        public ulong Value
        {
            get { return (ulong)GetValue("PcntValue").ToStruct<long>(0L); }
        }
    }
}
