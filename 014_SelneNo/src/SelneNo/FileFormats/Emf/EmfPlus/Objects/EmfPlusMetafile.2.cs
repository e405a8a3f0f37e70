/*
 * Holds an embedded metafile's type, a declared size and its raw bytes. MetafileDataSize and
 * MetafileData are set separately, so nothing here keeps the size equal to the array length. The
 * byte array is stored and returned without copying.
 */
using System;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public sealed class EmfPlusMetafile : EmfPlusBaseImageData
    {
        private EmfPlusMetafileDataType type;
        private int metafileDataSize;
        private byte[] metafileData;

        public EmfPlusMetafile()
        {
        }

        public EmfPlusMetafileDataType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public int MetafileDataSize
        {
            get { return this.metafileDataSize; }
            set { this.metafileDataSize = value; }
        }

        public byte[] MetafileData
        {
            get { return this.metafileData; }
            set { this.metafileData = value; }
        }
    }
}
