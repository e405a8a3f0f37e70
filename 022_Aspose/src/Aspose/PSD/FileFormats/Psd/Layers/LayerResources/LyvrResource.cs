using System;
using System.Text;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    ///  Represents LyvrResource layer resource.
    /// </summary>
    public sealed class LyvrResource : LayerResource
    {
        /// <summary>
        ///  Gets tool key defined by the psd format specs for resource.
        /// </summary>
        public const int TypeToolKey = 0x6C797672;

        private int version;

        #region Constructors

        /// <summary>
        ///  Initializes a new instance of the <see cref = "LyvrResource" /> class.
        /// </summary>
        public LyvrResource()
            : base(TypeToolKey, 0x7)
        {
            // A new instance gets version 70. The public setter lets it be changed before Save.
            this.Version = 70;
        }
        #endregion

        /// <summary>
        ///  Gets the length.
        /// </summary>
        /// <value>The length.</value>
        public override int Length
        {
            get
            {
                // This is fixed at 4 because the body holds only the Int32 version. If Save ever
                // writes more after the header, this number has to grow with it.
                return 4;
            }
        }

        /// <summary>
        ///  Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        public int Version
        {
            get
            {
                return this.version;
            }
            set
            {
                this.version = value;
            }
        }

        /// <summary>
        ///  Writes the specified structure to the stream.
        /// </summary>
        /// <param name="streamContainer">The stream container.</param>
        /// <param name="psdVersion">The psd version.</param>
        public override void Save(StreamContainer streamContainer, int psdVersion)
        {
            this.SaveResourceHeader(streamContainer);
            // These four bytes are exactly the body that Length reports.
            streamContainer.Write(ByteReader.GetBytes(this.Version));
        }
    }
}
