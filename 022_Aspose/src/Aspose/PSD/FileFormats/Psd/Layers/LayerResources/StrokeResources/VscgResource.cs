using System;
using System.Linq;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources.StrokeResources
{
    /// <summary>
    /// Represents 'vscg' layer resource.
    /// </summary>
    public class VscgResource : LayerResource
    {
        #region Constants

        /// <summary>
        /// Key from TypeToolKeys 
        /// </summary>
        public const int TypeToolKey = 1987273575;

        #endregion
        /// <summary>
        /// Items that is used for stroke styles setting up.
        /// </summary>
        private OSTypeStructure[] items;

        private byte[] check;
        /// <summary>
        /// Data related to stroke or is key for data in items.
        /// </summary>
        private int keyForData = 0x534C434F; // 0x534C434F = 1399800687
        /// <summary>
        /// The default is the four-character text "null", not a null reference, so the name written
        /// by Save and measured by Length is never null unless a caller sets it that way.
        /// </summary>
        private string guid = "null";
        /// <summary>
        /// Root class descriptor for items.
        /// </summary>
        private ClassID classId;
        /// <summary>
        ///     Initializes a new instance of the VscgResource class.
        /// </summary>
        public VscgResource(): base(TypeToolKey, 6)
        {
            this.classId = new ClassID("strokeStyle");
            AccessGuard.weq(6048);
        }

        /// <summary>
        /// Gets the length of the resource data.
        /// </summary>
        public override int Length
        {
            get
            {
                // The 8 bytes cover the two 4-byte integers that Save writes first (keyForData and
                // 16), and the final 4 bytes cover the item count.
                int length = 8 + TextEncodingHolder2.agpy(this.GetDescriptorName()) + this.GetClassId().Length + 4;
                if (this.items != null)
                {
                    foreach (OSTypeStructure item in this.items)
                    {
                        length += item.Length;
                    }
                }

                length = BlockLengthHelper.lov(length);

                return length;
            }
        }

        /// <summary>
        /// Gets or sets the key for data.
        /// </summary>
        /// <value>
        /// Stroke style key.
        /// </value>
        public int KeyForData
        {
            get
            {
                return this.keyForData;
            }

            internal set
            {
                // Only these three keys are accepted. Any other value throws and leaves keyForData
                // unchanged, while SetKeyForData stores its value without this check.
                if (value != 1399800687 && value != 1197753964 && value != 1349797484)
                {
                    throw new Exception("KeyForData: Incorrect key for data");
                }

                this.keyForData = value;
            }
        }

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        public OSTypeStructure[] Items
        {
            get { return items; }

            internal set
            {
                items = value;

                // The captured value is kept from the first assignment that makes check non-null,
                // and later assignments do not replace it.
                CopyIfCheckIsUnset(items);
            }
        }
        /// <summary>
        /// Gets the class identifier.
        /// </summary>
        internal ClassID GetClassId()
        {
            return classId;
        }
        /// <summary>
        /// Sets the class identifier.
        /// </summary>
        /// <param name="id">Class id.</param>
        internal void SetClassId(ClassID id)
        {
            classId = id;
        }
        internal string GetDescriptorName()
        {
            return guid;
        }
        internal void SetDescriptorName(string thisGuid)
        {
            guid = thisGuid;
        }

        /// <summary>
        /// Saves resource data to the stream.
        /// </summary>
        /// <param name="streamContainer">Stream container.</param>
        /// <param name="psdVersion">PSD version.</param>
        /// <exception cref="ResourceSavingException">Nothing to save.</exception>
        public override void Save(StreamContainer streamContainer, int psdVersion)
        {
            if (!BlockLengthHelper.lov(BlockLengthHelper.lov(this.items), check))
            {
                throw new ResourceSavingException(this, "Nothing to save.");
            }
            SaveResourceHeader(streamContainer);
            // The position after the header marks where the data starts, and it is passed to
            // BlockLengthHelper.low once all data has been written.
            long offset = streamContainer.Position;
            // write data
            streamContainer.Write(ByteReader.GetInt32Bytes(this.keyForData));
            // A fixed 16 always comes before the descriptor name, whatever the key is.
            streamContainer.Write(ByteReader.GetInt32Bytes(16));
            TextEncodingHolder2.agqd(streamContainer, this.GetDescriptorName());
            this.GetClassId().Save(streamContainer);
            if (this.items != null)
            {
                // The item count and the items are written only when items is non-null, so the
                // count is skipped entirely when there are none.
                streamContainer.Write(ByteReader.GetInt32Bytes(this.items.Length));
                foreach (OSTypeStructure item in this.items)
                {
                    item.Save(streamContainer);
                }
            }
            BlockLengthHelper.low(streamContainer, offset);
        }
        /// <summary>
        /// Sets the key for data.
        /// </summary>
        /// <param name="value">Key for data</param>
        internal void SetKeyForData(int value)
        {
            keyForData = value;
        }
        private void CopyIfCheckIsUnset(OSTypeStructure[] copyFrom)
        {
            AccessGuard.weq(10822);

            if (check == null)
                check = BlockLengthHelper.lov(copyFrom);
        }
    }
}
