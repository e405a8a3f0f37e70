using System.Text;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Represents MlstResource layer resource.
    /// </summary>
    public class MlstResource : LayerResource
    {
        /// <summary>
        /// Gets tool key defined by the psd format specs for resource.
        /// </summary>
        public const int TypeToolKey = 0x6D6C7374;

        private string name;
        
        private ClassID classId;
        
        private int descriptorVersion;
        
        private OSTypeStructure[] items;

        /// <summary>
        /// Initializes a new instance of the <see cref="MlstResource" /> class.
        /// </summary>
        public MlstResource()
            : base(TypeToolKey, 6)
        {
            // Save writes this value first, as four bytes ahead of the name.
            this.DescriptorVersion = 0x10;
            this.SetName(TextEncodingHolder2.ReadUnicodeString(new byte[] { 0, 0, 0, 1, 0, 0 }));
            this.SetClassId(new ClassID(StringTable.GetString(1625616716)));
            // Items starts as an empty array, so Save writes a zero count and Length adds nothing
            // for items.
            this.Items = new OSTypeStructure[] { };
        }

        internal string GetName()
        {
            return this.name;
        }

        internal void SetName(string value)
        {
            this.name = value;
        }

        internal ClassID GetClassId()
        {
            return this.classId;
        }

        internal void SetClassId(ClassID value)
        {
            this.classId = value;
        }

        /// <summary>
        /// Gets or sets the descriptor version.
        /// </summary>
        /// <value>
        /// The descriptor version.
        /// </value>
        public int DescriptorVersion
        {
            get { return this.descriptorVersion; }
            internal set { this.descriptorVersion = value; }
        }

        /// <summary>
        /// Gets or sets the types structures.
        /// </summary>
        /// <value>
        /// The types structures.
        /// </value>
        public OSTypeStructure[] Items
        {
            get { return this.items; }
            internal set { this.items = value; }
        }

        /// <summary>
        /// Gets the length of the data block with identificator signature and name and size bytes counting.
        /// </summary>
        /// <value>The length.</value>
        public override int Length
        {
            get
            {
                // Four bytes for the descriptor version. A three-character name with no class id
                // and no items gives 4 + (4 + 6) + 0 + 4 = 18 before padding.
                var result = 4;
                // A four-byte length prefix, then two bytes for each name character.
                result += 4 + (this.GetName().Length * 2); 
                result += this.GetClassId() != null ? this.GetClassId().Length : 0; 
                // This is the item count. Save always writes it, including when Items is null.
                result += 4;
                
                if (this.Items != null)
                {
                    foreach (var item in this.Items)
                    {
                        result += item.Length;
                    }
                }

                // Save pads the block with WritePadding from the same starting point. If one
                // changes, the other must change with it, or the stored length will not match the
                // bytes written.
                result = BlockLengthHelper.GetPaddedLength(result);              
                return result;
            }
        }

        /// <summary>
        /// Writes the specified structure to the stream.
        /// </summary>
        /// <param name="streamContainer">The stream container.</param>
        /// <param name="psdVersion">The current PSD version</param>
        public override void Save(StreamContainer streamContainer, int psdVersion)
        {
            this.WriteHeader(streamContainer, Signature, true);

            // Padding is measured from this position, after the header, so the header is not part
            // of the padded span.
            var startBlockPosition = streamContainer.Position;

            // The write order must match the sum in Length: version, name, class id, count, then
            // items.
            streamContainer.Write(ByteReader.GetBytes(this.DescriptorVersion));
            TextEncodingHolder2.WriteUnicodeString(streamContainer, this.GetName());
                                                           
            if (this.GetClassId() != null)
            {
                this.GetClassId().Save(streamContainer);
            }

            if (this.Items != null)
            {
                streamContainer.Write(ByteReader.GetBytes(this.Items.Length));
                foreach (var item in this.Items)
                {
                    item.Save(streamContainer);
                }
            }
            else
            {
                // A zero count keeps the four bytes that Length always reserves for the count.
                streamContainer.Write(ByteReader.GetBytes(0)); 
            }                            

            BlockLengthHelper.WritePadding(streamContainer, startBlockPosition); 
        }
    }
}
