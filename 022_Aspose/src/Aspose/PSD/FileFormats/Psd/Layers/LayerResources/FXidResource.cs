using System;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Represents 'FXid', 'FEid' - 'Extra Effects' adustment layer resource
    /// </summary>
    public sealed class FXidResource : LayerResource
    {
        /// <summary>
        /// 'FEid'
        /// </summary>
        public const int FEidTypeToolKey = 1178954084;

        /// <summary>
        /// 'FXid'
        /// </summary>
        public const int FXidTypeToolKey = 1180199268;

        private int version;
        private FilterEffectMaskData[] filterEffectMasks;

        /// <summary>
        /// Initializes an instance of <see cref="FXidResource"/>.
        /// </summary>
        public FXidResource(int key, int version, FilterEffectMaskData[] filterEffectMasks)
            : base(key, 4)
        {
            this.Version = version;
            this.FilterEffectMasks = filterEffectMasks;
        }

        /// <summary>
        /// Gets the resource version number.
        /// </summary>
        /// <value>The resource version.</value>
        public int Version
        {
            get => this.version;
            private set => this.version = value;
        }

        /// <summary>
        /// Gets the filter effect masks array.
        /// </summary>
        /// <value>The filter effect masks.</value>
        public FilterEffectMaskData[] FilterEffectMasks
        {
            get => this.filterEffectMasks;
            internal set => this.filterEffectMasks = value;
        }

        /// <summary>
        /// Gets the length of this Resource Data.
        /// </summary>
        public override int Length
        {
            get
            {
                int length = 0;
                length += 4; // Version
                // Each mask is written as an 8-byte length, its data, then zero padding to a
                // multiple of four, and Save must write exactly this. Example: 37 bytes of data
                // take 8 + 37 + 3 = 48. A null mask array throws here; an empty one leaves only
                // the version.
                foreach (FilterEffectMaskData editor in this.FilterEffectMasks)
                {
                    length += 8 + (int)editor.Length;
                    int Length = (int)editor.Length % 4;
                    Length = Length != 0 ? 4 - Length : 0;
                    length += Length;
                }

                return length;
            }
        }

        /// <summary>
        /// Writes this <see cref="FXidResource"/> into the given <paramref name="streamContainer"/>.
        /// </summary>
        /// <param name="streamContainer">The <see cref="StreamContainer"/> object wrapping the stream to write to.</param>
        /// <param name="psdVersion">The actual PSD version of the source file.</param>
        public override void Save(StreamContainer streamContainer, int psdVersion)
        {
            this.SaveResourceHeader(streamContainer);

            // Save the version of resource
            streamContainer.Write(ByteReader.GetBytes(this.Version));

            // Save the filter effect masks
            foreach (FilterEffectMaskData editor in this.FilterEffectMasks)
            {
                // Length is a long, so this prefix fills the 8 bytes counted in the Length
                // property.
                streamContainer.Write(ByteReader.GetBytes(editor.Length));
                editor.SaveData(streamContainer);

                // alignment token
                long token = editor.Length % 4;
                // Zero bytes that bring the mask to a four-byte boundary; this must match the
                // padding added in Length.
                token = token != 0 ? 4 - token : 0;
                streamContainer.Write(new byte[token]);
            }
        }
    }
}
