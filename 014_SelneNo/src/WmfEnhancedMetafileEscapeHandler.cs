using System;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.FileFormats.Wmf.Objects.EscapeRecords;

internal sealed class WmfEnhancedMetafileEscapeHandler : WmfEscapeRecordSerializer
{
    #region Overrides of WmfEscapeRecordSerializer

    public override WmfEscapeRecordBase ReadEscapeRecord(WmfReader reader, WmfRecord baseRecord)
    {
        var escape = new WmfEscapeEnhancedMetafile
        {
            ByteCount = reader.ReadUInt16(),
            CommentIdentifier = reader.ReadInt32(),
            CommentType = reader.ReadInt32(),
            Version = reader.ReadInt32(),
            Checksum = reader.ReadUInt16(),
            Flags = reader.ReadInt32(),
            CommentRecordCount = reader.ReadInt32(),
            CurrentRecordSize = reader.ReadInt32(),
            RemainingBytes = reader.ReadInt32(),
            EnhancedMetafileDataSize = reader.ReadInt32()
        };
        
        escape.Checked = this.CheckValidity(escape) && (escape.CurrentRecordSize >= 0) && (escape.CurrentRecordSize <= 0x2000);

        if (escape.Checked) 
        {
             escape.EnhancedMetafileData = reader.ReadBytes(escape.CurrentRecordSize);
        }

        return escape;
    }

    public override void WriteEscapeRecord(WmfEscapeRecordBase escape, BinaryStreamWriter writer)
    {
#if NETSTANDARD2_0
        if (!(escape is WmfEscapeEnhancedMetafile escapeMetafile))
#else
        if (escape is not WmfEscapeEnhancedMetafile escapeMetafile)    
#endif
#pragma warning disable CA2208 // Instantiate argument exceptions correctly
            throw new ArgumentException(GetType().Name + " is not valid handler for " + escape.GetType().Name);
#pragma warning restore CA2208 // Instantiate argument exceptions correctly

        int enhancedSize = escapeMetafile.EnhancedMetafileData != null
            ? escapeMetafile.EnhancedMetafileData.Length
            : 0;
        
        writer.WriteWord(enhancedSize + 34);
        writer.WriteDword(escapeMetafile.CommentIdentifier);
        writer.WriteDword(escapeMetafile.CommentType);
        writer.WriteDword(escapeMetafile.Version);
        writer.WriteWord(escapeMetafile.Checksum);
        writer.WriteDword(escapeMetafile.Flags);
        writer.WriteDword(escapeMetafile.CommentRecordCount);
        writer.WriteDword(enhancedSize);
        writer.WriteDword(escapeMetafile.RemainingBytes);
        writer.WriteDword(escapeMetafile.EnhancedMetafileDataSize);
        
        if (enhancedSize > 0)
        {
            writer.WriteBytes(escapeMetafile.EnhancedMetafileData);
        }
    }

    #endregion

    #region Explicit Helpers

    private bool CheckValidity(WmfEscapeEnhancedMetafile escape)
    {
        if (escape.CommentIdentifier != 0x43464D57) return false;
        if (escape.CommentType != 0x0001) return false;
        if (escape.Version != 0x00010000) return false;
        if (escape.Flags != 0x0000) return false;
        
        return true;
    }

    #endregion
}
