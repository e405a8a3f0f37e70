/*
 * Reads the text entries of a RIFF LIST chunk of type INFO into a RiffInfoPackage tagged with the
 * reader's metadata type. BuildChunkPath locates the chunk, and if none is found the package is
 * returned empty. Each sub-chunk's four-character id and 32-bit size are read, its data is decoded
 * with the reader's encoding, and a pad byte is skipped after an odd size, since RIFF aligns
 * chunks to even lengths.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

#nullable enable
internal class RiffInfoReader2 : RiffReader
{
    private readonly GalnoRas.Metadata.Common.MetadataType metadataType;

    public RiffInfoReader2(System.IO.Stream stream_, System.Text.Encoding encoding_, GalnoRas.Metadata.Common.ByteOrder byteOrder_, string? cacheDirectoryPath_, GalnoRas.Metadata.Common.MetadataType metadataType_)
        : base(stream_, encoding_, byteOrder_, cacheDirectoryPath_)
    {
        metadataType = metadataType_;
    }

    public GalnoRas.Metadata.Formats.Riff.RiffInfoPackage ReadInfoPackage()
    {
        GalnoRas.Metadata.Formats.Riff.RiffInfoPackage riffInfoPackage_ = new GalnoRas.Metadata.Formats.Riff.RiffInfoPackage(metadataType);

        Stack<DataChunk> stack = BuildChunkPath("LIST", 1, "INFO");
        if(stack.Count > 0)
        {
            DataChunk riffItem_ = stack.Pop();
            ActiveStream().Position = riffItem_.GetOffset() + riffItem_.GetHeaderSize();

            long infoOffset_ = ActiveStream().Position + riffItem_.GetIndex();
            while(ActiveStream().Position < infoOffset_)
            {
                long offset_ = ActiveStream().Position;
                string className_ = GetConverter().ReadString(ActiveStream(), 4);
                uint size_ = GetConverter().ReadUInt32(ActiveStream(), 4);

                DataChunk item_ = CreateChunk(offset_, className_, size_);
                if(item_.GetData() != null && item_.GetData().Length != 0)
                {
                    // One trailing zero byte is dropped: data "abc" followed by a zero gives
                    // length 3, so the terminator is not stored in the value.
                    int length_ = item_.GetData()[item_.GetData().Length - 1] == 0 ? item_.GetData().Length - 1 : item_.GetData().Length;
                    riffInfoPackage_.SetValue(className_, GetConverter().GetEncoding().GetString(item_.GetData(), 0, length_));
                }

                if(!RationalApproximation.IsEven(size_))
                {
                    ActiveStream().Position++;
                }
            }
        }

        return riffInfoPackage_;
    }
}
