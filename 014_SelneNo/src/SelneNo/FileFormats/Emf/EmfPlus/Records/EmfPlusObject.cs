using System;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// This class defines an object to be used by drawing or text records.
    /// </summary>
    public sealed class EmfPlusObject : EmfPlusObjectRecordType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EmfPlusObject"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public EmfPlusObject(EmfPlusRecord source)
            : base(source)
        {
            // Forces the object record type whatever the source carried, so the type stays
            // consistent for later reads.
            this.SetType(EmfPlusRecordType.EmfPlusObject);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is continuable.
        /// </summary>
        public bool IsContinuable { get => TestFlag(15); set => SetFlag(15, value); }

        /// <summary>
        /// Gets or sets the type of the object.
        /// </summary>
        public EmfPlusObjectType ObjectType
        {
            // The object type sits in bits 8 to 14. Bit 15 belongs to IsContinuable and is masked
            // out; for example, Flags 0x8105 gives type 1.
            get => (EmfPlusObjectType)(byte)((this.Flags & 0x7F00) >> 8);
            set
            {
                // 0x80FF keeps the continuation bit and the low byte; unchecked is needed because
                // 0x80FF exceeds short's range.
                this.Flags &= unchecked((short)0x80FF);
                this.Flags |= (short)(((byte)value << 8));
            }
        }

        /// <summary>
        /// Gets or sets the object id.
        /// </summary>
        public byte ObjectId { get => (byte)(this.Flags & 0x00FF); set => SetLowerWord(value); }

        /// <summary>
        /// Gets or sets the size of the total object.
        /// </summary>
        private int totalObjectSize;

        /// <summary>
        /// Gets or sets the size of the total object.
        /// </summary>
        public int TotalObjectSize { get => this.totalObjectSize; set => this.totalObjectSize = value; }

        /// <summary>
        /// Gets or sets the object data.
        /// </summary>
        private EmfPlusGraphicsObjectType objectData;

        /// <summary>
        /// Gets or sets the object data.
        /// </summary>
        public EmfPlusGraphicsObjectType ObjectData { get => this.objectData; set => this.objectData = value; }
    }
}
