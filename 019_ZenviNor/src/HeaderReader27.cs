/*
 * Reads a fill spec made of style flags, a unit, an opacity and then a nested record.
 */
using System.IO;

internal sealed class HeaderReader27 : RecordParserBase
{
	internal override KindedBase ReadPayload(BinaryReader br)
	{
		FillSpec fillSpec = new FillSpec();
		fillSpec.SetFillStyle((PenDataFlags)br.ReadUInt32());
		fillSpec.SetStroke((MeasurementUnit)br.ReadUInt32());
		fillSpec.SetOpacity(br.ReadSingle());
		// The nested reader is built from the fill style, so that field must be read first.
		fillSpec.SetTransform((StyleRecord2)new FlaggedRecordReader(fillSpec.GetFillStyle()).ReadPayload(br));
		return fillSpec;
	}
}
