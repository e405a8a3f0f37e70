/*
 * Holds the video fields of a TELRARA stream entry in the store inherited from
 * TelraraBaseStreamProperty. Each setter stores the uint as an int under a "Video"-prefixed key,
 * and the matching getter casts it back to uint.
 */
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Video
{
    [ComVisible(false)]
    public class TelraraVideoStreamProperty : TelraraBaseStreamProperty
    {
        public uint ImageWidth
        {
            get { return (uint)GetValue("VideoImageWidth").ToStruct(0); }
        }

        internal void SetImageWidth(uint value)
        {
            // In the default unchecked context, values above int.MaxValue wrap to negative when
            // stored. The getter's uint cast restores them: 4294967295 is stored as -1 and read
            // back as 4294967295.
            SetValue("VideoImageWidth", (int)value);
        }


        public uint ImageHeight
        {
            get { return (uint)GetValue("VideoImageHeight").ToStruct(0); }
        }

        internal void SetImageHeight(uint value)
        {
            SetValue("VideoImageHeight", (int)value);
        }


        public uint Compression
        {
            // Reads the same "VideoCompression" key that SetCompression writes. The key strings
            // must stay identical in each getter-setter pair.
            get { return (uint)GetValue("VideoCompression").ToStruct(0); }
        }

        internal void SetCompression(uint value)
        {
            SetValue("VideoCompression", (int)value);
        }

        public uint BitsPerPixels
        {
            get { return (uint)GetValue("VideoBitsPerPixels").ToStruct(0); }
        }

        internal void SetBitsPerPixels(uint value)
        {
            SetValue("VideoBitsPerPixels", (int)value);
        }
    }
}
