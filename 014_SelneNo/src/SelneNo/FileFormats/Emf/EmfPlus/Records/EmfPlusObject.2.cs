using System;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that defines a graphics object.
    /// </summary>
    public sealed class EmfPlusObject : EmfPlusObjectRecordType
    {
        /// <summary>
        /// Stored apart from the flag word; nothing here checks it against the size of ObjectData.
        /// </summary>
        private int totalObjectSize;
        private EmfPlusGraphicsObjectType objectData;

        public EmfPlusObject(EmfPlusRecord source)
            : base(source)
        {
            // Forces the record type so that a generic source record is retagged as an object
            // record, whatever type it carried before.
            this.dmmv(EmfPlusRecordType.EmfPlusObject);
        }

        /// <summary>
        /// Gets a value indicating whether the record is continuable.
        /// </summary>
        public bool IsContinuable
        {
            get
            {
                // Flag position 15 is shared with nothing else this class writes, so toggling it
                // leaves the type and id untouched.
                return dmna(15);
            }
            set
            {
                this.dmnc(15, value);
            }
        }

        /// <summary>
        /// Gets or sets value of this object's <see cref="EmfPlusObjectType"/>.
        /// </summary>
        public EmfPlusObjectType ObjectType
        {
            get
            {
                // Bits 8 to 14 hold the type. For example, Flags 0x0A05 masks to 0x0A00 and shifts
                // to type 10.
                return (EmfPlusObjectType)(byte)((this.Flags & 0x7F00) >> 8);
            }

            set
            {
                // The old type bits must be cleared first, otherwise OR-ing in a new type would
                // merge with the previous one.
                this.Flags = (short)(this.Flags & ~0x7F00);
                // Type 3 becomes 0x0300. Only values 0 to 127 stay inside the seven-bit field.
                this.Flags = (short)(this.Flags | (short)((byte)value << 8));
            }
        }

        /// <summary>
        /// Gets or sets value of this object's identificator.
        /// </summary>
        public byte ObjectId
        {
            get
            {
                return this.dmnb();
            }
            set
            {
                this.dmnd(value);
            }
        }

        /// <summary>
        /// Gets or sets value of total size, in bytes, of this object
        /// </summary>
        public int TotalObjectSize
        {
            get
            {
                return this.totalObjectSize;
            }
            set
            {
                this.totalObjectSize = value;
            }
        }

        /// <summary>
        /// Gets or sets data of this object.
        /// </summary>
        public EmfPlusGraphicsObjectType ObjectData
        {
            get
            {
                return this.objectData;
            }
            set
            {
                this.objectData = value;
            }
        }
    }
}
