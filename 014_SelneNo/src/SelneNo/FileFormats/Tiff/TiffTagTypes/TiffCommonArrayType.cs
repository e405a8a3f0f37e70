/*
 * Base for TIFF tag types backed by an array: Count is the array length, and writing a tag stores
 * an offset to out-of-line data, a zero for a missing array, or lets the subclass write the values
 * inline.
 */
using SelneNo.FileFormats.Tiff.FileManagement;
using Newtonsoft.Json;
using System;

namespace SelneNo.FileFormats.Tiff.TiffTagTypes
{
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class TiffCommonArrayType : TiffDataType
    {
        public abstract Array ValuesContainer
        {
            get;
        }

        public sealed override ulong Count
        {
            get
            {
                var result = (uint)0;
                if (this.ValuesContainer != null)
                {
                    result = (uint)this.ValuesContainer.LongLength;
                }

                return result;
            }
        }

        protected sealed override void WriteTagValueOrOffset(TiffStreamWriter dataStream, long additionalDataOffset)
        {
            // Data too large for the inline value slot is written elsewhere, so only its offset
            // goes here.
            if (this.DataSize > dataStream.SizeOfTagValue)
            {
                dataStream.AdjustNextPosition64andWrite(additionalDataOffset);
                
                return;
            }

            if (this.ValuesContainer == null)
            {
                dataStream.AdjustNextPosition64andWrite(0);

                return;
            }
            
            this.WriteTagValue(dataStream);
        }

        protected abstract void WriteTagValue(TiffStreamWriter dataStream);
    }
}
