/*
 * Writes a spatial index object after the base data. The fields come in this order: a group-40
 * timestamp, a subclass marker, one group-40 value per entry in Nums, two group-90 integers (a
 * zero, then the binary length), the binary payload under group 310, and a closing group-1 text.
 */
using System.Text;
using ZenviNor.FileFormats.Cad;

internal sealed class CadSpatialIndexWriter : CadObjectWriter2
{
	protected override string GetObjectName()
	{
		return ResourceStrings2.GetString(-923312475);
	}

	protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject baseObj, CadFileWriter output)
	{
		base.WriteSubclassData(baseObj, output);
		ZenviNor.FileFormats.Cad.CadObjects.CadSpatialIndex obj = (ZenviNor.FileFormats.Cad.CadObjects.CadSpatialIndex)baseObj;
		output.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, obj.Timestamp, false);
		output.WriteAttribute(100, ResourceStrings2.GetString(-923316222));
		foreach (double num in obj.Nums)
		{
			output.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, num, false);
		}
		output.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, 0);
		// The byte count comes before the payload so that a reader knows how much binary data
		// follows.
		output.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, obj.BinaryData.Length);
		// An empty payload writes a length of 0 and no 310 group.
		if (obj.BinaryData.Length != 0)
		{
			output.WriteBinary(obj.BinaryData, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad310);
		}
		output.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001, obj.BinaryDataEndText);
	}
}
