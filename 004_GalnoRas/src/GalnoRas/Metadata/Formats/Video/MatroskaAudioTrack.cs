using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Video
{
    [ComVisible(false)]
    public class MatroskaAudioTrack : MatroskaTrack
    {
        /// <summary>
        /// Gets the sampling frequency of audio file.
        /// </summary>
        public double SamplingFrequency
        {
            // Reads 8000 when the track stores no frequency.
            get { return GetValue("SamplingFrequency").ToStruct(8000d); }
        }

        /// <summary>
        /// Gets the output sampling frequency of audio file.
        /// </summary>
        public double OutputSamplingFrequency
        {
            // Falls back to SamplingFrequency, so a track with neither value stored reads 8000.
            get { return GetValue("OutputSamplingFrequency").ToStruct(SamplingFrequency); }
        }

        /// <summary>
        /// Gets the audio channels.
        /// </summary>
        public ulong Channels
        {
            // Stored as long and cast to ulong. A missing value reads as one channel.
            get { return (ulong)GetValue("Channels").ToStruct(1L); }
        }

        /// <summary>
        /// Gets the bit depth of audio file.
        /// </summary>
        public ulong? BitDepth
        {
            // Unlike the other fields, a missing bit depth gives null rather than a default.
            get
            {
                var value = GetValue("BitDepth").ToStruct<long>();
                return value.HasValue ? (ulong?)value.GetValueOrDefault() : null;
            }
        }
    }
}
