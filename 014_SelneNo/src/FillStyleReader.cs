/*
 * Reads image-based fill parameters from a stream into a CmxFillStyle. Encode reads the basic
 * record, and EncodeWithQuality reads the extended record only for version 1. EncodeWithTag stamps
 * the configured fill type on the style and hands the style to the context's bzub. Both readers
 * consume fields in a fixed order, scale three 16-bit fields by 0.01 and decode flag bits. They
 * write into the style's ImageFill, creating it on first use so that later reads update the same
 * object.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class FillStyleReader : IEncoder<CmxFillStyle>
{
    /// <summary>
    /// Fixed at construction. EncodeWithTag writes it to each style, and the extended reader uses
    /// it to choose between bitmap images and a pattern procedure.
    /// </summary>
    private readonly FillTypes fillType;

    public FillStyleReader(FillTypes fillType) : base()
    {
        this.fillType = fillType;
    }

    public void Encode(StreamFilterState state, CmxFillStyle style)
    {
        this.ReadImageFill(state, style);
    }

    /// <summary>
    /// Any version other than 1 leaves the stream and the style untouched.
    /// </summary>
    public void EncodeWithQuality(StreamFilterState state, CmxFillStyle style, byte version, int size)
    {
        if (version == 1)
        {
            this.ReadExtendedImageFill(state, style);
        }
    }

    public void EncodeWithTag(StreamFilterState state, CmxFillStyle style, ushort tag)
    {
        style.FillType = this.fillType;
        state.GetContext().bzub(style);
    }

    /// <summary>
    /// Field order: image index (uint16), width and height (int32), then tile offset X, tile offset
    /// Y and RCP offset (uint16 each, times 0.01, so 2500 becomes 25.0), then a uint16 of flags.
    /// The reads must stay in this order because each one consumes the next bytes.
    /// </summary>
    private void ReadImageFill(StreamFilterState state, CmxFillStyle style)
    {
        ushort imageIndex = state.GetReader().ReadUInt16();
        int width = state.GetReader().ReadInt32();
        int height = state.GetReader().ReadInt32();
        float tileOffsetX = ((float)state.GetReader().ReadUInt16()) * 0.01f;
        float tileOffsetY = ((float)state.GetReader().ReadUInt16()) * 0.01f;
        float rcpOffset = ((float)state.GetReader().ReadUInt16()) * 0.01f;
        ushort flags = state.GetReader().ReadUInt16();
        // Flag bit 4 selects relative sizing, where width and height are scaled by 0.01; otherwise
        // they are converted by awue with the 2-byte float model.
        bool isRelative = (flags & 4) > 0;
        float patternWidth, patternHeight;
        if (isRelative)
        {
            patternWidth = (float)width * 0.01f;
            patternHeight = (float)height * 0.01f;
        }
        else
        {
            patternWidth = state.GetReader().awue(width, ColorModelType._2byteFloat);
            patternHeight = state.GetReader().awue(height, ColorModelType._2byteFloat);
        }
        state.GetReader().awuc();

        CmxImageFill imageFill = this.GetOrCreateImageFill(style);
        // Images are taken only when the bryc cache exists and has an entry at imageIndex;
        // otherwise any Images already set stay as they are.
        if (state.GetCache().bryc() != null && state.GetCache().bryc()[imageIndex] != null)
        {
            imageFill.Images = state.GetCache().bryc()[imageIndex].ToArray();
        }
        imageFill.TileOffsetX = tileOffsetX;
        imageFill.TileOffsetY = tileOffsetY;
        imageFill.RcpOffset = rcpOffset;
        imageFill.PatternWidth = patternWidth;
        imageFill.PatternHeight = patternHeight;
        imageFill.IsRelative = isRelative;
        // Flag bit 1 maps to offset type 1 (else 0), and bit 2 sets Rotate180.
        imageFill.OffsetType = (TileOffsetTypes)((flags & 1) > 0 ? 1 : 0);
        imageFill.Rotate180 = (flags & 2) > 0;
    }

    /// <summary>
    /// Same layout as the basic record, but 3 bytes are skipped after the image index and 1 byte
    /// after the flags, and absolute sizes use the 4-byte float model.
    /// </summary>
    private void ReadExtendedImageFill(StreamFilterState state, CmxFillStyle style)
    {
        ushort imageIndex = state.GetReader().ReadUInt16();
        state.GetStream().Seek(3L, SeekOrigin.Current);
        int width = state.GetReader().ReadInt32();
        int height = state.GetReader().ReadInt32();
        float tileOffsetX = ((float)state.GetReader().ReadUInt16()) * 0.01f;
        float tileOffsetY = ((float)state.GetReader().ReadUInt16()) * 0.01f;
        float rcpOffset = ((float)state.GetReader().ReadUInt16()) * 0.01f;
        ushort flags = state.GetReader().ReadUInt16();
        state.GetStream().Seek(1L, SeekOrigin.Current);
        bool isRelative = (flags & 4) > 0;
        float patternWidth, patternHeight;
        if (isRelative)
        {
            patternWidth = (float)width * 0.01f;
            patternHeight = (float)height * 0.01f;
        }
        else
        {
            patternWidth = state.GetReader().awue(width, ColorModelType._4byteFloat);
            patternHeight = state.GetReader().awue(height, ColorModelType._4byteFloat);
        }
        state.GetReader().awuc();

        CmxImageFill imageFill = this.GetOrCreateImageFill(style);
        // ImportedBitmap takes images from bryc and FullColorPattern takes a procedure from bryg,
        // both at imageIndex; other fill types set neither.
        switch (this.fillType)
        {
            case FillTypes.ImportedBitmap:
                if (state.GetCache().bryc()[imageIndex] != null)
                {
                    imageFill.Images = state.GetCache().bryc()[imageIndex].ToArray();
                }
                break;
            case FillTypes.FullColorPattern:
                imageFill.Procedure = state.GetCache().bryg()[imageIndex];
                break;
        }
        imageFill.TileOffsetX = tileOffsetX;
        imageFill.TileOffsetY = tileOffsetY;
        imageFill.RcpOffset = rcpOffset;
        imageFill.PatternWidth = patternWidth;
        imageFill.PatternHeight = patternHeight;
        imageFill.IsRelative = isRelative;
        imageFill.OffsetType = (TileOffsetTypes)((flags & 1) > 0 ? 1 : 0);
        imageFill.Rotate180 = (flags & 2) > 0;
    }

    /// <summary>
    /// Reuses the style's ImageFill and attaches a new one only when it is null, so an existing
    /// fill object is never replaced.
    /// </summary>
    private CmxImageFill GetOrCreateImageFill(CmxFillStyle style)
    {
        CmxImageFill cmxImageFill = style.ImageFill;
        if (cmxImageFill == null)
        {
            style.ImageFill = (cmxImageFill = new CmxImageFill());
        }
        return cmxImageFill;
    }
}
