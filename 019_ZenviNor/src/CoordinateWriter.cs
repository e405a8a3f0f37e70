/*
 * Serializes an arc record as its start and sweep angles, narrowed to single-precision floats,
 * followed by its pen in one of two encodings.
 */
using System.IO;

internal sealed class CoordinateWriter : ValueSerializer3
{
	/////////////////////////////////////////////////////////////////////////

	internal override void Write2(PacketHeader3 primitive, Stream s)
	{
		DrawArcRecord obj = (DrawArcRecord)primitive;
		BinaryWriter binaryWriter = new BinaryWriter(s);
		binaryWriter.Write((float)obj.GetStartAngle());
		binaryWriter.Write((float)obj.GetSweepAngle());
		// The compact flag itself is not written, so nothing in the stream marks which pen layout
		// follows.
		if (obj.IsCompact())
		{
			new UqsSerializer().WriteTo(obj.GetPen(), binaryWriter);
		}
		else
		{
			new Vector4Serializer().WriteTo(obj.GetPen(), binaryWriter);
		}
	}

	/////////////////////////////////////////////////////////////////////////
}
