/*
 * Fills a CdrPolygon's point and point-type arrays from a record and ignores other objects. It
 * reads a count, clamps it to what the remaining data can hold, and skips two bytes. It then reads
 * all coordinate pairs, followed by one type byte per point.
 */
using System.IO;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

internal sealed class CdrPolygonHandler : RecordProcessorBase
{
	protected override void ProcessRecord(CdrBinaryReader imgio, CdrReader header, CdrObject obj, int baseAddress)
	{
		if (!(obj is CdrPolygon))
			return;
	    CdrPolygon poly = (CdrPolygon) obj;
	    short cps = imgio.ReadInt16();
		// A 16-bit depth gives 2*2+1 = 5 bytes per point; any other depth gives 9.
		short rbg = (short) (2 * (header.BitDepth == 16 ? 2 : 4) + 1);
	    if (cps > imgio.GetRemainingLength() / rbg)
	        cps = (short) (imgio.GetRemainingLength() / rbg);

	    imgio.GetStream().Seek(2, SeekOrigin.Current);
	    PointD[] a_pts = new PointD[cps];
	    for(int i = 0; i < cps; i++)
	        a_pts[i] = new PointD(imgio.ReadLength(header.BitDepth), imgio.ReadLength(header.BitDepth));
	    byte[] a_types = new byte[cps];
	    for(int i = 0; i < cps; i++)
	        a_types[i] = imgio.ReadByteValue();
	    poly.Points = a_pts;
	    poly.PointTypes = a_types;
	}
}
