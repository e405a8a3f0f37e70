/*
 * Writes attribute data behind a kind byte. Kind 1 means the attribute has no MultiText and is
 * followed only by the base data. Kind 2 is followed by the full MText record, a zero small int
 * and then the base data. WriteMTextData emits the MText fields in one fixed sequence, with its
 * flags written as false and several doubles as zero, so anything reading this output depends on
 * that exact order.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadMTextWriter : LockPositionEntity
{
	protected override void WriteAttribData()
	{
		byte kind = (byte)(this.Attrib.MultiText == null ? 1 : 2);
		this.WriteByte(kind);

		if (kind == 1)
		{
			base.WriteAttribData();
			return;
		}

		WriteMTextData(this.Attrib.MultiText, this);

		// A zero small int is written after the MText record and before the base attribute data.
		ResetTextAttachment(this);
		base.WriteAttribData();
	}

	internal static void WriteMTextData(CadMText mtext, EntityHandlerBase hook)
	{
		// A zero short and a zero integer lead the record before the four false flags.
		hook.WriteShort((short)0);
		hook.WriteInteger(0);

		hook.GetObjectReader().WriteFirstFlag(false);
		hook.GetObjectReader().WriteSecondFlag(false);
		hook.GetObjectReader().WriteThirdFlag(false);
		hook.GetObjectReader().WriteFourthFlag(false);

		// The last argument is true only when ColorHandle is non-empty.
		hook.WriteEncodedColorFull((int)mtext.ColorId, mtext.ColorValue, mtext.Transparency, !string.IsNullOrEmpty(mtext.ColorHandle));

		hook.WriteDouble(mtext.LineScale);

		hook.GetObjectReader().WriteLinetypeSetting(false, 0);
		hook.GetObjectReader().WritePlotStyleSetting(0);
		hook.GetObjectReader().WriteMaterialSetting(0, 0, false, false, false);

		// A visible MText writes 0 and a hidden one 1.
		short visible = mtext.Visible == 0 ? (short)0 : (short)1;

		hook.WriteSmallInt(visible);

		// LineWeight is converted through LengthCodec.FromLength before it is written.
		hook.GetObjectReader().WriteLineWeight(LengthCodec.FromLength(mtext.LineWeight));

		hook.WritePoint3D(mtext.InsertionPoint);
		hook.WritePoint3D(mtext.ExtrusionDirection);
		hook.WritePoint3D(mtext.DirectionVector);

		hook.WriteDouble(mtext.ReferenceRectangleWidth);
		// A zero double sits between the reference width and the initial text height.
		hook.WriteDouble(0.0);
		hook.WriteDouble(mtext.InitialTextHeight);
		hook.WriteSmallInt((short)mtext.AttachmentPoint);
		hook.WriteSmallInt((short)mtext.DrawingDirection);

		hook.WriteDouble(0.0);
		hook.WriteDouble(0.0);

		hook.WriteString(mtext.Text);

		hook.WriteSmallInt((short)mtext.LineSpacingStyle);
		hook.WriteDouble(mtext.SpacingFactor);
		hook.WriteFlag(false);
		hook.WriteInteger((int)mtext.BackgroundFillSetting);

		// The fill scale, color and transparency follow only when the fill setting has
		// UseBackgroundColor or UseWindowColor. A null scale or transparency is written as 0.
		if ((mtext.BackgroundFillSetting & CadFillSetting.UseBackgroundColor) == CadFillSetting.UseBackgroundColor
			|| (mtext.BackgroundFillSetting & CadFillSetting.UseWindowColor) == CadFillSetting.UseWindowColor)
		{
			hook.WriteDouble(mtext.FillBoxScale ?? 0);
			hook.WriteColor(mtext.FillColor);
			hook.WriteInteger(mtext.BackgroundTransparency ?? 0);
		}

		BackgroundFillEntryWriter.WriteEntity(mtext, hook);
	}

	internal static void ResetTextAttachment(EntityHandlerBase h)
	{
		h.WriteSmallInt(0);
	}
}
