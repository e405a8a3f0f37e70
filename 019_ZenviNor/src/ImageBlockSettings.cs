/// <summary>
/// Represents image block settings object
/// </summary>

internal sealed class ImageBlockSettings : RecordBase4
{
    
    /// <summary>
    /// WriteValue fills each of these holders from the item whose payload matches. A holder stays
    /// null when no such item was seen.
    /// </summary>
    private ElementHolder2 startLine;
    
    private ElementHolder2 blockHeight;
    
    private ElementHolder2 compressMode;
    
    private ElementHolder2 padBytesMultiple;
    
    private ElementHolder2 blockByteLength;
    
    /// <summary>
    /// Does nothing unless compression mode, start line and block height are all present. Padding
    /// is optional.
    /// </summary>
    public override void Accept(IDocumentState streamContainer)
    {
        if ((((this.compressMode != null) 
                    && ((this.startLine != null) && (this.blockHeight != null)))))
        {
            CompressionMode2 compressType = CompressionMapper.ParseCompression(RecordBase4.GetInt(this.compressMode));
            // The compression is set on the style before the data check below, so it is applied
            // even when there is no data.
            streamContainer.GetStyle().SetCompression(((int)(compressType)));
            int imageStartLine = RecordBase4.GetInt(this.startLine);
            IImageData imageData;
            BufferSegment imageReaderWriter;
            int byteAlignment;
            int blockHeightValue = RecordBase4.GetInt(this.blockHeight);
            if ((this.GetData() != null))
            {
                imageData = streamContainer.GetStyle();
                if (((compressType != CompressionMode2.JPEG) 
                            && (imageStartLine != imageData.__n648eb8568c2c3baba6ce7a0e())))
                {
                    streamContainer.GetStyle().ConvertIndex((imageStartLine - imageData.__n648eb8568c2c3baba6ce7a0e()));
                }
                imageReaderWriter = new BufferSegment(this.GetData(), blockHeightValue, compressType, imageStartLine);
                // Padding reaches the segment only when it was supplied. A multiple other than 4
                // is still applied, and its value is also written to the console.
                if ((this.padBytesMultiple != null))
                {
                    byteAlignment = RecordBase4.GetInt(this.padBytesMultiple);
                    imageReaderWriter.SetFlags(byteAlignment);
                    if ((byteAlignment != 4))
                    {
                        global::System.Console.Out.WriteLine((ResourceStrings2.GetString(-922803703) + byteAlignment.ToString()));
                    }
                }
                ((IPathVisitor)(imageData)).Visit(imageReaderWriter);
            }
        }
    }
    
    /// <summary>
    /// Object name
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return RecordBase4.ToHexString(180);
    }
    
    /// <summary>
    /// Writes the object to the specified binary writer
    /// </summary>
    /// <param name="writer">Binary writer</param>
    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        // Writes the five holders in a fixed order and ends with the byte 180, the same value that
        // GetName formats.
        RecordBase4.WriteObject(this.startLine, writer);
        RecordBase4.WriteObject(this.blockHeight, writer);
        RecordBase4.WriteObject(this.compressMode, writer);
        RecordBase4.WriteObject(this.padBytesMultiple, writer);
        RecordBase4.WriteObject(this.blockByteLength, writer);
        writer.WriteByte(180);
    }
    
    /// <summary>
    /// Assigns the data to the corresponding variable
    /// </summary>
    /// <param name="data">Data</param>
    protected internal override void WriteValue(ElementHolder2 data)
    {
        // Dispatches on the payload. A later item with the same payload replaces the earlier one,
        // and an item that matches none of the five is ignored.
        if ((data.GetPayload() == PrintCommand.StartLine))
        {
            this.startLine = data;
            return;
        }
        if ((data.GetPayload() == PrintCommand.BlockHeight))
        {
            this.blockHeight = data;
            return;
        }
        if ((data.GetPayload() == PrintCommand.CompressMode))
        {
            this.compressMode = data;
            return;
        }
        if ((data.GetPayload() == PrintCommand.PadBytesMultiple))
        {
            this.padBytesMultiple = data;
            return;
        }
        if ((data.GetPayload() == PrintCommand.BlockByteLength))
        {
            this.blockByteLength = data;
        }
    }
    
    public ElementHolder2 GetStartLine()
    {
        return this.startLine;
    }
    
    public void SetStartLine(ElementHolder2 value)
    {
        this.startLine = value;
    }
    
    public ElementHolder2 GetBlockHeight()
    {
        return this.blockHeight;
    }
    
    public void SetBlockHeight(ElementHolder2 value)
    {
        this.blockHeight = value;
    }
    
    public ElementHolder2 GetCompressMode()
    {
        return this.compressMode;
    }
    
    public void SetCompressMode(ElementHolder2 value)
    {
        this.compressMode = value;
    }
    
    public ElementHolder2 GetPadBytesMultiple()
    {
        return this.padBytesMultiple;
    }
    
    public void SetPadBytesMultiple(ElementHolder2 value)
    {
        this.padBytesMultiple = value;
    }
    
    public ElementHolder2 GetBlockByteLength()
    {
        return this.blockByteLength;
    }
    
    public void SetBlockByteLength(ElementHolder2 value)
    {
        this.blockByteLength = value;
    }
}
