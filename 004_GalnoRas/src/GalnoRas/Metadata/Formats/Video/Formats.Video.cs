using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Video
{
    /// <summary>
    /// Represents TELRARA (Advanced Systems Format) audio stream property object.
    /// </summary>
    [ComVisible(false)]
    public class TelraraAudioStreamProperty : TelraraBaseStreamProperty
    {
        /// <summary>
        /// Gets the <see cref="FormatTag"/>.
        /// </summary>
        public ushort FormatTag => (ushort) this.GetValue("AudioFormatTag").ToStruct<int>(0);

        internal void SetFormatTag(ushort value)
        {
            this.SetValue("AudioFormatTag", value);
        }

        /// <summary>
        /// Gets the <see cref="Channels"/>.
        /// </summary>
        public ushort Channels => (ushort) this.GetValue("AudioChannels").ToStruct<int>(0);

        internal void SetChannels(ushort value)
        {
            this.SetValue("AudioChannels", value);
        }

        /// <summary>
        /// Gets the <see cref="SamplesPerSecond"/>.
        /// </summary>
        public uint SamplesPerSecond => (uint) this.GetValue("AudioSamplesPerSecond").ToStruct<int>(0);

        /// <summary>
        /// Stored as int because the getter reads an int. Values above int.MaxValue wrap in an
        /// unchecked context and cast back unchanged, e.g. 3,000,000,000 → -1,294,967,296 →
        /// 3,000,000,000.
        /// </summary>
        internal void SetSamplesPerSecond(uint value)
        {
            this.SetValue("AudioSamplesPerSecond", (int)value);
        }

        /// <summary>
        /// Gets the <see cref="BitsPerSample"/>.
        /// </summary>
        public ushort BitsPerSample => (ushort) this.GetValue("AudioBitsPerSample").ToStruct<int>(0);

        internal void SetBitsPerSample(ushort value)
        {
            this.SetValue("AudioBitsPerSample", value);
        }
    }

    /// <summary>
    /// Represents TELRARA (Advanced Systems Format) property object.
    /// </summary>
    [ComVisible(false)]
    public abstract class TelraraBaseDescriptor : MetadataProperty
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly TelraraDescriptorType telraraContentType;

        /// <summary>
        /// The TELRARA descriptor type is kept apart from the value, which is wrapped by
        /// PropertyValue.FromObject.
        /// </summary>
        internal TelraraBaseDescriptor(string name, TelraraDescriptorType telraraContentType, object value)
            : base(name, PropertyValue.FromObject(value))
        {
            this.telraraContentType = telraraContentType;
        }

        /// <summary>
        /// Gets the <see cref="TelraraDescriptorType"/>.
        /// </summary>
        public TelraraDescriptorType TelraraContentType => this.telraraContentType;
    }
}
