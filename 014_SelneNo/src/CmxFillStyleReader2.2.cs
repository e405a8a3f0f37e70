/*
 * Reads gradient fill data from a CMX record stream into the fill style's gradient, which is
 * created on first use and shared by every read below. Encode reads the full layout: type, screen,
 * edge offset, angle, two skipped bytes, centre offsets, steps, mode, then the colour list.
 * EncodeWithQuality chooses a layout by version. Version 1 reads the rate layout without colours,
 * version 2 reads only the colour list, and any other version reads nothing. EncodeWithTag reads
 * no data; it marks the style as a fountain fill and adds it to the context. Every field is read
 * in stream order, so reordering a read shifts all later fields.
 */
using System.IO;

internal sealed class CmxFillStyleReader2 : CmxRecordReader, IEncoder<SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle>
{
    public void Encode( StreamFilterState state,  SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle fillStyle)
    {
        this.ReadGradient(state, fillStyle);
    }

    /// <summary>
    /// The size argument is not used. An unknown version leaves both the stream position and the
    /// fill style untouched.
    /// </summary>
    public void EncodeWithQuality( StreamFilterState state,  SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle fillStyle,  byte version,  int size)
    {
        switch (version)
        {
            case 1:
                this.ReadGradientWithRate(state, fillStyle);
                break;
            case 2:
                this.ReadGradientColors(state, fillStyle);
                break;
        }
    }

    /// <summary>
    /// Reads nothing and ignores the tag. It only sets the fill type and passes the style to the
    /// context's fill style list.
    /// </summary>
    public void EncodeWithTag( StreamFilterState state,  SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle fillStyle,  ushort tag)
    {

        fillStyle.FillType = SelneNo.FileFormats.Cmx.ObjectModel.Enums.FillTypes.Fountain;
        state.GetContext().AddFillStyle(fillStyle);
    }

    private void ReadGradient( StreamFilterState state,  SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle fillStyle)
    {
        SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxGradient gradient = this.GetOrCreateGradient(fillStyle);
        gradient.Type = (SelneNo.FileFormats.Cmx.ObjectModel.Enums.GradientTypes)state.GetReader().ReadUInt16();
        gradient.Screen = state.GetReader().ReadUInt16();
        // Edge offset is stored in 16 bits in the stream and widened to uint for the model.
        gradient.EdgeOffset = (uint)state.GetReader().ReadUInt16();
        gradient.Angle = state.GetReader().ReadAngle();
        // This layout has two bytes between the angle and the centre offsets, and the rate layout
        // does not. Without this seek, every later field here would be read two bytes early.
        state.GetStream().Seek(2L, SeekOrigin.Current);
        gradient.CenterXOffset = state.GetReader().ReadUInt32();
        gradient.CenterYOffset = state.GetReader().ReadUInt32();
        gradient.Steps = state.GetReader().ReadUInt16();
        gradient.Mode = state.GetReader().ReadUInt16();
        this.ReadGradientColors(state, fillStyle);
    }

    private void ReadGradientWithRate( StreamFilterState state,  SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle fillStyle)
    {
        SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxGradient gradient = this.GetOrCreateGradient(fillStyle);
        gradient.Type = (SelneNo.FileFormats.Cmx.ObjectModel.Enums.GradientTypes)state.GetReader().ReadUInt16();
        gradient.Screen = state.GetReader().ReadUInt16();
        gradient.EdgeOffset = (uint)state.GetReader().ReadUInt16();
        gradient.Angle = state.GetReader().ReadAngle();
        gradient.CenterXOffset = state.GetReader().ReadUInt32();
        gradient.CenterYOffset = state.GetReader().ReadUInt32();
        gradient.Steps = state.GetReader().ReadUInt16();
        gradient.Mode = state.GetReader().ReadUInt16();
        // The rate layout ends with rate method and rate value where the full layout has its
        // colour list.
        gradient.RateMethod = state.GetReader().ReadUInt16();
        gradient.RateValue = state.GetReader().ReadUInt16();
    }

    private void ReadGradientColors( StreamFilterState state,  SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle fillStyle)
    {
        SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxGradient gradient = this.GetOrCreateGradient(fillStyle);

        ushort num = state.GetReader().ReadUInt16();
        // num is passed by ref, so ClampCount can change it before both arrays are sized from it.
        this.ClampCount( state, ref num, 4);
        gradient.Colors = new SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxColor[(int)num];
        gradient.Offsets = new float[(int)num];
        for (ushort c = 0; c < num; ++c)
        {
            // Each stop is a colour table index followed by an offset. The index selects from the
            // cached colour table, which must already hold that many colours.
            ushort index = state.GetReader().ReadUInt16();
            ushort offset = state.GetReader().ReadUInt16();
            gradient.Colors[(int)c] = state.GetCache().GetColors()[(int)index];
            // Offsets are stored as percentages: a stored 50 becomes 0.5f and 100 becomes 1.0f.
            gradient.Offsets[(int)c] = (float)offset / 100f;
        }
    }

    /// <summary>
    /// Reuses the style's gradient when one exists, so several reads fill one object. For example,
    /// version 1 then version 2 in EncodeWithQuality leaves the rate fields and the colours on the
    /// same gradient.
    /// </summary>
    private SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxGradient GetOrCreateGradient( SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle fillStyle)
    {
        SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxGradient cmxGradient = fillStyle.Gradient;

        if (cmxGradient == null)
        {
            cmxGradient = new SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxGradient();
            fillStyle.Gradient = cmxGradient;
        }
        return cmxGradient;
    }
}
