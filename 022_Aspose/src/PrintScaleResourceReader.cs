#pragma warning disable RCS1160 // Abstract type should not have public constructors.
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Resources;

internal sealed class PrintScaleResourceReader : IResourceReader
{
    public int GetBlockCount()
    {
        // Resource ID this reader handles.
        return 1062;
    }

	public ResourceBlock ParseBlock(byte[] data)
	{
		PrintScaleResource printScale = new PrintScaleResource();
		// Shorter data throws rather than giving a partly filled resource; extra bytes past 14 are
		// ignored.
		if (data.Length < 14)
		{
			// Failed to load PrintScale resource. Minimal Length is 14 bytes(2 bytes Scale style, 4*2 bytes X & Y location, 4 bytes - UInt Scale size.
			throw new PsdImageResourceException("Resource length is less then minimal - 14 bytes.", printScale);
		}

		// Fields are big-endian: a 2-byte style at 0, then 4-byte floats for X at 2, Y at 6 and
		// scale at 10.
		printScale.Style = BigEndianConverter.ReadInt16(data, 0);
		printScale.XLocation = BigEndianConverter.ReadSingle(data, 2);
		printScale.YLocation = BigEndianConverter.ReadSingle(data, 6);
		printScale.Scale = BigEndianConverter.ReadSingle(data, 10);
		return printScale;
	}
}
