using System;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Video
{
    /// <summary>
    /// Represents a QuickTime movie atom.
    /// </summary>
    [ComVisible(false)]
    public sealed class MovAtom : CustomPackage, IBoxHeader
    {
        /// <summary>
        /// Constructor for an atom without children.
        /// </summary>
        internal MovAtom(long offset, long size, string type, bool hasExtendedSize) 
            : base(MetadataType.Mov)
        {
            this.SetValue("Offset", (object)offset);
            this.SetValue("Size", (object)size);
            this.SetValue("Type", (object)type);

            this.SetValue("HasExtendedSize", (object)hasExtendedSize);
            // GetHeaderSize receives this atom, so Offset, Size, Type and HasExtendedSize are
            // stored before it runs.
            this.SetValue("HeaderSize", (object)Mp4BoxHandler<MovAtom>.GetHeaderSize(this));

            // Atoms is stored as null, so the property exists even for an atom without children.
            base.SetValue("Atoms", (PropertyValue)null);
        }

        internal MovAtom(long offset, long size, string type, bool hasExtendedSize, MovAtom[] atoms) 
            : base(MetadataType.Mov)
        {
            this.SetValue("Offset", (object)offset);
            this.SetValue("Size", (object)size);
            this.SetValue("Type", (object)type);

            this.SetValue("HasExtendedSize", (object)hasExtendedSize);
            this.SetValue("HeaderSize", (object)Mp4BoxHandler<MovAtom>.GetHeaderSize(this));

            this.SetValue("Atoms", (object)atoms);
        }


        #region Properties declaration

        /// <summary>
        /// Gets offset of the atom header inside of metadata block, in bytes.
        /// </summary>
        public long Offset
        {
            get
            {
                return this.GetValue("Offset").ToStruct<long>(0L);
            }
        }

        /// <summary>
        /// Gets size of the atom, including header, in bytes.
        /// </summary>
        public int Size
        {
            // Truncated to int; use LongSize for atoms whose size exceeds the int range.
            get
            {
                return (int)this.GetValue("Size").ToStruct<long>(0L);
            }
        }

        /// <summary>
        /// Gets full size of the atom, in bytes.
        /// </summary>
        public long LongSize
        {
            get
            {
                return this.GetValue("Size").ToStruct<long>(0L);
            }
        }

        /// <summary>
        /// Gets the atom type specifier.
        /// </summary>
        public string Type
        {
            get
            {
                return this.GetValue("Type").ToClass<string>();
            }
        }

        /// <summary>
        /// Gets offset of the atom data, in bytes.
        /// </summary>
        public long DataOffset
        {
            get
            {
                // Computed from the header rather than stored, so it follows Offset and the header
                // size.
                return Mp4BoxHandler<MovAtom>.GetPayloadOffset(this);
            }
        }

        /// <summary>
        /// Gets size of the atom data, in bytes.
        /// </summary>
        public int DataSize
        {
            get
            {
                // Narrowed to int in the same way as Size.
                return (int)Mp4BoxHandler<MovAtom>.GetPayloadSize(this);
            }
        }


        /// <summary>
        /// Gets a value indicating whether a header of the atom has extended size.
        /// </summary>
        public bool HasExtendedSize
        {
            get
            {
                return this.GetValue("HasExtendedSize").ToStruct<bool>(false);
            }
        }

        /// <summary>
        /// Gets the nested atoms.
        /// </summary>
        public MovAtom[] Atoms
        {
            get
            {
                return this.GetValue("Atoms").ToArray<MovAtom>();
            }
        }

        #endregion

        internal int GetHeaderSize()
        {
            // Both constructors store HeaderSize, so the 0 fallback only applies if the value is
            // removed.
            return this.GetValue("HeaderSize").ToStruct<int>(0);
        }
    }
}
