/*
 * Holds a state record whose Data payload is split into a UTF-16 name followed by a raw byte
 * block. CbName and CbData give the byte lengths of the two parts, so they must be set before
 * Data. The Data setter checks them against the array and fills the read-only Name and RawData
 * from it.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using System;
    using System.Text;

    public sealed class EmfColorMatchToTargetW : EmfStateRecordType
    {
        private EmfColorSpace action;
        private EmfColorMatchToTarget flags;
        private int nameSize;
        private int dataSize;
        private byte[] data;
        private string name;
        private byte[] rawData;

        public EmfColorMatchToTargetW(EmfRecord source) : base(source)
        {
        }

        public EmfColorSpace DwAction
        {
            get
            {
                return this.action;
            }
            set
            {
                this.action = value;
            }
        }

        public EmfColorMatchToTarget DwFlags
        {
            get
            {
                return this.flags;
            }
            set
            {
                this.flags = value;
            }
        }

        public int CbName
        {
            get
            {
                return this.nameSize;
            }
            set
            {
                this.nameSize = value;
            }
        }

        public int CbData
        {
            get
            {
                return this.dataSize;
            }
            set
            {
                this.dataSize = value;
            }
        }

        public byte[] Data
        {
            get
            {
                return this.data;
            }
            set
            {
                this.data = value;
                // The sum is widened to long so that two large sizes cannot wrap to a negative int
                // and slip past the length check; negative sizes are rejected outright.
                if (this.nameSize < 0 || this.dataSize < 0 ||
                    (this.data != null && (long)this.nameSize + this.dataSize > this.data.Length))
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                // Example: CbName 8, CbData 4 and a 12-byte array give a four-character name from
                // bytes 0 to 7 and RawData from bytes 8 to 11.
                this.name = Encoding.Unicode.GetString(this.data, 0, this.nameSize);
                byte[] dst = new byte[this.dataSize];
                Buffer.BlockCopy(this.data, this.nameSize, dst, 0, this.dataSize);
                this.rawData = dst;
            }
        }

        /// <summary>
        /// Name and RawData change only when Data is set, so later edits to CbName or CbData do not
        /// refresh them.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public byte[] RawData
        {
            get
            {
                return this.rawData;
            }
        }
    }
}
