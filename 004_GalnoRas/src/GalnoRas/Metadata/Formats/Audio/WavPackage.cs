/*
 * Holds the fields of a WAV audio format in a key-value store. Each public getter reads its key
 * through ToStruct<int>(0), and a matching internal setter writes it. The public API is therefore
 * read-only, and values are filled in only by code within the assembly.
 */
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Audio
{
    [ComVisible(false)]
    public sealed class WavPackage : CustomPackage
    {
        /// <summary>
        /// Gets the audio format.
        /// </summary>
        public int AudioFormat
        {
            get
            {
                // Returns the AudioFormat value as an int, converted with ToStruct<int>(0).
                return GetValue("AudioFormat").ToStruct<int>(0);
            }
        }

        internal void SetAudioFormat(int value)
        {
            SetValue("AudioFormat", value);
        }

        /// <summary>
        /// Gets Number of channels (e.g. mono=1, stereo=2)
        /// </summary>
        public int NumberOfChannels
        {
            get
            {
                // The store key is "NumOfChannels", not the property name. SetNumberOfChannels
                // must use the same string, or the getter will not find what was written.
                return GetValue("NumOfChannels").ToStruct<int>(0);
            }
        }

        internal void SetNumberOfChannels(int value)
        {
            SetValue("NumOfChannels", value);
        }

        /// <summary>
        /// Gets sampling Rate
        /// </summary>
        public int SampleRate
        {
            get
            {
                return GetValue("SampleRate").ToStruct<int>(0);
            }
        }

        internal void SetSampleRate(int value)
        {
            SetValue("SampleRate", value);
        }

        /// <summary>
        /// Gets byte Rate
        /// </summary>
        public int ByteRate
        {
            get
            {
                // For 16-bit stereo at 44100 Hz, a standard WAV header gives a BlockAlign of 4 (2
                // channels × 2 bytes) and a ByteRate of 176400 (44100 × 4). This class stores
                // whatever values it is given and does not derive them.
                return GetValue("ByteRate").ToStruct<int>(0);
            }
        }

        internal void SetByteRate(int value)
        {
            // Stores the value under "ByteRate" as given; it is not checked against SampleRate or
            // BlockAlign.
            SetValue("ByteRate", value);
        }

        /// <summary>
        /// Gets the block align.
        /// </summary>
        public int BlockAlign
        {
            get
            {
                return GetValue("BlockAlign").ToStruct<int>(0);
            }
        }

        internal void SetBlockAlign(int value)
        {
            SetValue("BlockAlign", value);
        }

        /// <summary>
        /// Gets bits per sample
        /// </summary>
        public int BitsPerSample
        {
            get
            {
                return GetValue("BitsPerSample").ToStruct<int>(0);
            }
        }

        internal void SetBitsPerSample(int value)
        {
            // Bits per sample is stored separately; nothing here recomputes BlockAlign from it.
            SetValue("BitsPerSample", value);
        }
    }
}
