/*
 * Holds an FLV header's version byte and type-flag byte in the keyed store, and derives audio and
 * video presence from single bits of the flags.
 */
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Video
{
    [ComVisible(false)]
    public class FlvHeader : CustomPackage
    {
        public byte Version
        {
            // Converts the stored value through ToStruct(0) and narrows it back to a byte.
            get { return (byte)GetValue("Version").ToStruct(0); }
        }

        internal void SetVersion(byte value)
        {
            SetValue("Version", value);
        }

        public byte TypeFlags
        {
            get { return (byte)GetValue("TypeFlags").ToStruct(0); }
        }

        internal void SetTypeFlags(byte value)
        {
            SetValue("TypeFlags", value);
        }

        public bool HasAudioTags
        {
            // Tests bit 0x4 for audio while HasVideoTags tests bit 0x1. For example, TypeFlags
            // 0x05 makes both true, and 0x01 makes only HasVideoTags true.
            get { return (TypeFlags & 0x4) != 0; }
        }

        public bool HasVideoTags
        {
            get { return (TypeFlags & 0x1) != 0; }
        }
    }
}
