using System.Collections.Generic;
using System.IO;

namespace SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad
{
    using System;

    /// <summary>
    /// Holds common informaition and entities about section in the <c>AppInfo</c>.
    /// </summary>
    internal sealed class CadBinaryChunk
    {
        /// <summary>
        /// Length of section.
        /// </summary>
        private readonly int size;
        /// <summary>
        /// Raw data container.
        /// </summary>
        private List<uint> values;
        /// <summary>
        /// List of group codes contained information about image.
        /// </summary>
        private readonly List<EmbeddedTextStore> chunks = new List<EmbeddedTextStore>();

        /// <summary>
        /// Initializes a new instance of the <see cref="CadBinaryChunk"/> class.
        /// </summary>
        /// <param name="length">Length of the <c>AppInfo</c> section.</param>
        public CadBinaryChunk(int length)
        {
            this.size = length;
        }

        /// <summary>
        /// Gets the length of section.
        /// </summary>
        /// <returns>Section length.</returns>
        public int GetSize()
        {
            return size;
        }

        /// <summary>
        /// Gets AppInfo section raw data container.
        /// </summary>
        /// <returns>Raw data container.</returns>
        public List<uint> GetValues()
        {
            return this.values;
        }

        /// <summary>
        /// Sets the AppInfo section raw data container.
        /// </summary>
        /// <param name="value">Container returned from uncompressin proccess.</param>
        private void SetValues(List<uint> value)
        {
            this.values = value;
        }

        /// <summary>
        /// Gets the list of <see cref="EmbeddedTextStore" /> loaded from <c>AppInfo</c>.
        /// </summary>
        /// <returns>List of <see cref="EmbeddedTextStore" />.</returns>
        public List<EmbeddedTextStore> GetChunks()
        {
            return this.chunks;
        }

        /// <summary>
        /// Adds the group code into list or uncompress group codes from raw information.
        /// </summary>
        /// <param name="groupCodeValue">Group code loaded from <c>AppInfo</c> or compressed information source.</param>
        public void AddChunk(EmbeddedTextStore groupCodeValue)
        {
            List<uint> appInfoInfo = GetValues();
            if (appInfoInfo == null)
            {
                appInfoInfo = new List<uint>();
                // The first chunk supplies the raw words read from its stream offset. Every later
                // chunk is only appended to the list, not decoded.
                groupCodeValue.GetStream().Position = groupCodeValue.GetOffset();
                BinaryReader binaryReader = groupCodeValue.GetReader();
                // Whole 32-bit words only: for a length of 10, 8 bytes give 2 values, and the
                // trailing 2 bytes are ignored.
                int appInfoLength = groupCodeValue.GetLength() - groupCodeValue.GetLength() % 4;
                for (int i = 0; i < appInfoLength; i += 4)
                {
                    appInfoInfo.Add(binaryReader.ReadUInt32());
                }

                this.SetValues(appInfoInfo);
            }
            else
            {
                this.GetChunks().Add(groupCodeValue);
            }
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        public override string ToString()
        {
            return string.Format(StringTable.GetString(1522931826), GetType().Name, this.GetChunks().Count);
        }
    }
}
