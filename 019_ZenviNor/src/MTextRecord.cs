/*
 * Reads and writes the optional multiline text attached to a CadAttrib. A leading byte of 1 means
 * there is no CadMText. Otherwise ReadMText fills a new CadMText field by field, SkipPayload
 * consumes a trailing counted block, and the base fields follow. WriteAttribFields emits 2, then
 * the text through WriteMText, a zero end marker and the base fields, so WriteMText must keep the
 * same field order as ReadMText.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;

internal sealed class MTextRecord : ViewportLockSettings
{
    protected override void ReadAttribFields()
    {
        CadMText currentMtext = null;
        // Any value other than 1 is treated as text present, though the writer only emits 1 or 2.
        if (this.ReadByteValue() != (byte)1)
        {
            CadAttrib attribute = this.attrib;
            CadMText multiText = new CadMText();
            attribute.MultiText = multiText;
            currentMtext = multiText;
            // The text and its trailing block are read before the base fields because they come
            // first in the stream.
            MTextRecord.ReadMText(currentMtext, this);
            MTextRecord.SkipPayload(this);
            base.ReadAttribFields();
        }
        else
        {
            base.ReadAttribFields();
        }
    }

    protected override void WriteAttribFields(BitWriter5 c)
    {
        byte num = (byte)(this.attrib.MultiText == null ? 1 : 2);
        this.reader.WriteByte(num);
        if (num != 1)
        {
            MTextRecord.WriteMText(c, this.attrib.MultiText, this);
            MTextRecord.WriteEndMarker(c, this);
            base.WriteAttribFields(c);
        }
        else
            base.WriteAttribFields(c);
    }

    internal static void ReadMText(CadMText text, CadEntityHandler2 handler)
    {
        // Several values below are read and discarded. WriteMText writes zeros or false in their
        // place so that both sides stay aligned.
        handler.ReadByteField();
        handler.ReadInt();
        handler.GetHelpReader().ReadGraphicsFlag();
        handler.GetHelpReader().ReadReactorsFlag();
        bool flag = handler.GetHelpReader().ReadXDictionaryFlag();
        handler.GetHelpReader().ReadBinaryDataFlag();
        // A flagged encoded color carries a true color in its second value. Otherwise the first
        // value is a color index.
        ObjectState colorState = handler.ReadEncColorValue();
        if (colorState.IsFlagged())
        {
            text.ColorValue = new int?(colorState.GetSecondValue());
        }
        else
        {
            text.ColorId = (short)colorState.GetFirstValue();
        }

        double lineScale = handler.ReadDoubleField();
        handler.GetHelpReader().ReadLinetypeFlags(flag);
        handler.GetHelpReader().ReadPlotStyleFlags();
        handler.GetHelpReader().ReadMaterialFlags();
        // A visibility value above 60 ends reading here, leaving line scale, line weight and every
        // later field of the text unset. Any other nonzero value is stored as 1, which matches the
        // 0 or 1 that WriteMText writes.
        short visible = handler.ReadShort();
        if ((int)visible > 60)
            return;
        if (visible != 0)
            visible = 1;
        byte lineWeight = handler.GetHelpReader().ReadLineWeight();
        text.LineScale = lineScale;
        text.LineWeight = LengthCodec.ToLength(lineWeight);
        text.Visible = visible;
        handler.Read3DPointInto(text.InsertionPoint);
        handler.Read3DPointInto(text.ExtrusionDirection);
        handler.Read3DPointInto(text.DirectionVector);
        text.ReferenceRectangleWidth = handler.ReadDoubleField();
        handler.ReadDoubleField();
        text.InitialTextHeight = handler.ReadDoubleField();
        text.AttachmentPoint = (CadAttachmentPoint)handler.ReadShort();
        text.DrawingDirection = (CadDrawingDirection)handler.ReadShort();
        handler.ReadDoubleField();
        handler.ReadDoubleField();
        text.Text = handler.ReadText();
        text.LineSpacingStyle = (CadLineSpacing)handler.ReadShort();
        text.SpacingFactor = handler.ReadDoubleField();
        handler.ReadBit();
        text.BackgroundFillSetting = (CadFillSetting)handler.ReadInt();
        // The three fill fields are present only when either the background-color flag or the
        // window-color flag is set. WriteMText tests the same condition, so both sides agree on
        // the layout.
        if ((text.BackgroundFillSetting & CadFillSetting.UseBackgroundColor) == CadFillSetting.UseBackgroundColor || (text.BackgroundFillSetting & CadFillSetting.UseWindowColor) == CadFillSetting.UseWindowColor)
        {
            text.FillBoxScale = new double?(handler.ReadDoubleField());
            text.FillColor = handler.ReadColorIndex();
            text.BackgroundTransparency = new int?(handler.ReadInt());
        }

        MTextSerializer.ReadAnnotationData(text, handler);
    }

    internal static void WriteMText(BitWriter5 data, CadMText text, CadEntityHandler2 writer)
    {
        writer.reader.WriteShort((short)0);
        writer.reader.WriteInteger(0);
        writer.GetHelpWriter().WriteGraphicsFlag(false);
        writer.GetHelpWriter().WriteReactorsFlag(false);
        bool flag = false;
        writer.GetHelpWriter().WriteXDictionaryFlag(flag);
        writer.GetHelpWriter().WriteBinaryDataFlag(false);
        CadObjectWriter cm = writer.reader;
        short ColorId = text.ColorId;
        int? ColorValue = text.ColorValue;
        // The presence of ColorValue decides which encoding WriteEncodedColor uses. A null
        // ColorValue is passed as 0 with the flag false.
        cm.WriteEncodedColor((int)ColorId, ColorValue.GetValueOrDefault(), ColorValue.HasValue);
        double LineScale = text.LineScale;
        writer.reader.WriteDouble(LineScale);
        writer.GetHelpWriter().WriteLinetypeFlags(flag, 0);
        writer.GetHelpWriter().WritePlotStyleFlags(0);
        writer.GetHelpWriter().WriteMaterialFlags(0, 0, false, false, false);
        short visible = text.Visible != (short)0 ? (short)1 : (short)0;
        writer.reader.WriteSmallInt(visible);
        byte lineWeight = LengthCodec.FromLength(text.LineWeight);
        writer.GetHelpWriter().WriteLineWeight(lineWeight);
        writer.reader.WritePoint3D(text.InsertionPoint);
        writer.reader.WritePoint3D(text.ExtrusionDirection);
        writer.reader.WritePoint3D(text.DirectionVector);
        writer.reader.WriteDouble(text.ReferenceRectangleWidth);
        writer.reader.WriteDouble(0.0);
        writer.reader.WriteDouble(text.InitialTextHeight);
        writer.reader.WriteSmallInt((short)text.AttachmentPoint);
        writer.reader.WriteSmallInt((short)text.DrawingDirection);
        writer.reader.WriteDouble(0.0);
        writer.reader.WriteDouble(0.0);
        writer.WriteText(text.Text);
        writer.reader.WriteSmallInt((short)text.LineSpacingStyle);
        writer.reader.WriteDouble(text.SpacingFactor);
        writer.reader.WriteFlag(false);
        writer.reader.WriteInteger((int)text.BackgroundFillSetting);
        if ((text.BackgroundFillSetting & CadFillSetting.UseBackgroundColor) == CadFillSetting.UseBackgroundColor || (text.BackgroundFillSetting & CadFillSetting.UseWindowColor) == CadFillSetting.UseWindowColor)
        {
            // A null FillBoxScale or BackgroundTransparency is written as 0.
            writer.reader.WriteDouble(text.FillBoxScale.GetValueOrDefault());
            writer.reader.WriteColor(text.FillColor);
            CadObjectWriter transparencyWriter = writer.reader;
            int? BackgroundTransparency = text.BackgroundTransparency;
            transparencyWriter.WriteInteger(BackgroundTransparency.GetValueOrDefault());
        }

        MTextSerializer.ReadBoxFlags(text, writer);
    }

    internal static void SkipPayload(CadEntityHandler2 handler)
    {
        // A count of zero or less means there is no payload and no trailing short. Otherwise that
        // many bytes are read and dropped, followed by one more short. WriteEndMarker's single
        // zero short therefore reads back as an empty payload.
        short num1 = handler.ReadShort();
        if ((int)num1 <= 0)
            return;
        byte[] numArray = new byte[(int)num1];
        for (short index = 0; (int)index < (int)num1; ++index)
            numArray[(int)index] = handler.ReadByteValue();
        handler.ReadShort();
    }

    internal static void WriteEndMarker(BitWriter5 data, CadEntityHandler2 writer)
    {
        writer.reader.WriteSmallInt((short)0);
    }
}
