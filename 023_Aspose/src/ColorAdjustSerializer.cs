/*
 * Writes an adjustment record as four values in fixed order, then writes its children through a
 * ChildSerializer.
 */
using System.IO;

internal sealed class ColorAdjustSerializer : PixelWriterBase
{
	internal override void WriteAttributes(BinaryWriter v, Record4 d)
    {
		// Throws InvalidCastException unless the record is an AdjustmentData.
		AdjustmentData a = (AdjustmentData)(object)d;

        v.Write(a.GetFirstValue());
        v.Write(a.GetSecondValue());
        v.Write(a.GetThirdValue());
        v.Write(a.GetFourthValue());

		ChildSerializer duff = new ChildSerializer();
        duff.Serialize(v, a.GetChildren());
    }
}
