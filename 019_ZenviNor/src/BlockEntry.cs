/// <summary>
/// Writes an ImageBlock into a stream in one of two layouts. WriteEntry targets a fixed slot of
/// length bytes that starts at baseOffset. It seeks to absolute positions inside the slot, writes a
/// header of one of two shapes at headerOffset, writes the pixels when enough header room is left,
/// and writes the mask at maskOffset; with no header area it only moves the writer to the slot's
/// end. WriteItem instead writes header, pixels and mask one after another at the current position,
/// choosing the header writer by revision.
/// </summary>
internal sealed class BlockEntry
{
    
    private readonly long baseOffset;
    
    private readonly int length;
    
    private readonly uint headerOffset;
    
    private readonly uint headerSize;
    
    private readonly uint maskOffset;
    
    private readonly uint extraOffset;
    
    private readonly ParameterMode parameterMode;
    
    
    
    internal BlockEntry(long baseOffset, int length, uint headerOffset, uint headerSize, uint maskOffset, uint extraOffset, ParameterMode parameterMode)
    {
        
        this.baseOffset = baseOffset;
        this.length = length;
        this.headerOffset = headerOffset;
        this.headerSize = headerSize;
        this.maskOffset = maskOffset;
        this.extraOffset = extraOffset;
        this.parameterMode = parameterMode;
        
    }
    
    internal void WriteEntry(System.IO.BinaryWriter writer, ShallowCloneable value)
    {
        // Bytes left from the current position to the slot's end: with baseOffset 100, length 40
        // and position 110 this is 30. Only the skip below uses it.
        int remaining = (int)(baseOffset + length - writer.BaseStream.Position);
        // Work happens only while the writer is before the slot's end; once the position reaches
        // baseOffset + length, nothing is written and the stream stays where it is.
        if (length > writer.BaseStream.Position - baseOffset)
        {
            // The cast throws InvalidCastException for any ShallowCloneable that is not an
            // ImageBlock.
            ImageBlock block = (ImageBlock)value;
            if (headerSize > 0u)
            {
                // Seeks are absolute, so the header lands at the same place in the slot whatever
                // the writer's position was before.
                writer.BaseStream.Seek(baseOffset + headerOffset, System.IO.SeekOrigin.Begin);
                UShortPair3 pair = block.GetHeader() as UShortPair3;
                if (pair != null)
                {
                    
                    writer.Write(pair.GetRevision());
                    
                    writer.Write(pair.GetFirstValue());
                    
                    writer.Write(pair.GetSecondValue());
                    
                    writer.Write(pair.GetFormat());
                    
                    // The extension is narrowed to 16 bits, so any higher bits are dropped.
                    writer.Write((System.UInt16)(pair.GetExtension()));
                    
                }
                else
                {
                    RasterHeader raster = block.GetHeader() as RasterHeader;
                    
                    if (raster == null)
                    {
                        
                        // A header that is neither of the two supported shapes cannot be laid out,
                        // so none of it is written and the call ends with an exception.
                        throw new System.InvalidOperationException(ResourceStrings2.GetString(-922804393));
                        
                    }
                    
                    writer.Write(raster.GetRevision());
                    
                    writer.Write(raster.GetWidth());
                    
                    writer.Write(raster.GetHeight());
                    
                    writer.Write(raster.GetFormat());
                    
                    writer.Write((System.UInt16)(raster.GetExtension()));
                    
                    writer.Write((System.UInt32)(raster.GetColorMode()));
                    
                    writer.Write(raster.GetDataSize());
                    
                    writer.Write(raster.GetBitDepth());
                    
                    writer.Write(raster.GetPlaneCount());
                    
                    writer.Write(raster.GetFlags());
                    
                    writer.Write(raster.GetChecksum());
                    
                }
                
                // Header bytes written so far are subtracted from headerSize, and pixels follow
                // only if more than 3 bytes of the header area remain. With headerSize 40 and 30
                // bytes written, 10 remain and the pixels are written. If the header overran its
                // area, the unsigned difference wraps and the int cast makes it negative, so the
                // pixels are skipped.
                if ((int)(headerSize - (uint)(writer.BaseStream.Position - (baseOffset + (long)headerOffset))) > 3)
                {
                    
                    writer.Write(block.GetPixels());
                    
                }
                
                // The mask always goes to its fixed offset after any pixels, and the method
                // returns with the writer at the mask's end rather than the slot's end.
                writer.BaseStream.Seek(baseOffset + maskOffset, System.IO.SeekOrigin.Begin);
                
                writer.Write(block.GetMask());
                
                return ;
                
            }
            
            // With headerSize 0 the block's data is not written at all; the writer just moves
            // forward to the slot's end.
            writer.BaseStream.Seek(remaining, System.IO.SeekOrigin.Current);
            
        }
        
    }
    
    /// <summary>
    /// Nothing is positioned here, so each part starts where the previous one ended. Revision 12
    /// selects ObjectDataWriter and every other revision selects MetaHeaderWriter; a null pixel
    /// array is skipped, while the mask is written in every case.
    /// </summary>
    internal void WriteItem(System.IO.BinaryWriter writer, ImageBlock block)
    {
        
        if (block.GetHeader().GetRevision() == 12u)
        {
            
            new ObjectDataWriter().WriteTo(writer, block.GetHeader());
            
        }
        else
        {
            
            new MetaHeaderWriter().WriteTo(writer, block.GetHeader());
            
        }
        
        if (block.GetPixels() != null)
        {
            
            writer.Write(block.GetPixels());
            
        }
        
        writer.Write(block.GetMask());
        
    }
    
}
