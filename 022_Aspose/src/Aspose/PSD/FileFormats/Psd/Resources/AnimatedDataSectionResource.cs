/*
 * Builds and writes a resource block with ID 4003. The constructor sets a default key and class
 * descriptor, and the setters fill in the animated section and trailing bytes before SaveData
 * writes them. SaveData writes the key, a length, an "xml "-tagged animated section, an "xml
 * "-tagged descriptor, then any extra bytes. DataSize adds the lengths of the parts that are
 * present, so it must stay in step with SaveData.
 */
using System;
using System.Text;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

namespace Aspose.PSD.FileFormats.Psd.Resources
{
    public class AnimatedDataSectionResource : ResourceBlock
    {
        private String keyName;
        private AnimatedDataSectionStructure animatedDataSection;
        private ClassId _classDescriptor;
        private byte[] _reminderBytes;

        internal AnimatedDataSectionResource()
        {
            ID = 4003;
            SetKeyText("mulf");
            SetDescriptor(new ClassId(ClassID.VectorContent()));
        }

        public override int DataSize
        {
            // The fixed 16 bytes are 4 for the key (as with "mulf"), 4 for the length field and 4
            // for each of the two "xml " tags. Null parts add zero: a 100-byte section, a 40-byte
            // descriptor and no extra bytes give 156.
            get { return 16 + (this.AnimatedDataSection != null ? this.AnimatedDataSection.Length : 0) + (this.GetDescriptor() != null ? this.GetDescriptor().Length : 0) + (this.GetExtraBytes() != null ? this.GetExtraBytes().Length : 0); }
        }
        
        public override int MinimalVersion
        {
            get
            {
                return 5;
            }
        }

        public string KeyName
        {
            get
            {
                return this.keyName;
            }
        }

        internal void SetKeyText(string value)
        {
            this.keyName = value;
        }

        public AnimatedDataSectionStructure AnimatedDataSection
        {
            get
            {
                return animatedDataSection;
            }
        }
        internal void SetAnimatedSection(AnimatedDataSectionStructure value)
        {
            this.animatedDataSection = value;
        }

        internal ClassId GetDescriptor()
        {
            return this._classDescriptor;
        }

        internal void SetDescriptor(ClassId value)
        {
            this._classDescriptor = value;
        }

        internal byte[] GetExtraBytes()
        {
            return this._reminderBytes;
        }

        internal void SetExtraBytes(byte[] value)
        {
            this._reminderBytes = value;
        }
        

        protected override void SaveData(StreamContainer streamContainer)
        {
            // The key is written as raw ASCII with no length prefix, so DataSize's fixed 16 only
            // holds for a four-character key.
            streamContainer.Write(Encoding.ASCII.GetBytes(this.KeyName));
            // The written length starts at 8 for the two tags and adds the section and descriptor
            // lengths. Extra bytes are written after this counted span and are not included in it.
            var dataLength = 8;
            dataLength += this.AnimatedDataSection != null ? this.AnimatedDataSection.Length : 0;
            dataLength += this.GetDescriptor() != null ? this.GetDescriptor().Length : 0;
            streamContainer.Write(ByteReader.ToBytes(dataLength));
            streamContainer.Write(Encoding.ASCII.GetBytes("xml "));
            if (this.AnimatedDataSection != null)
            {
                this.AnimatedDataSection.SaveWithoutKeyName(streamContainer);
            }
            streamContainer.Write(Encoding.ASCII.GetBytes("xml "));
            if (this.GetDescriptor() != null)
            {
                this.GetDescriptor().SaveWithoutKeyName(streamContainer);
            }
            if (this.GetExtraBytes() != null)
            {
                streamContainer.Write(this.GetExtraBytes());
            }
        }

    }

}
