/*
 * Parses an EMF gradient fill record body into a typed gradient fill record and puts it in place
 * of the generic record passed by reference. It reads bounds, vertex count, gradient object count
 * and fill mode, rejects negative or oversized counts, then reads the vertices, the gradient
 * objects and, in rectangle modes, trailing bytes. The method returns true whenever it does not
 * throw.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;
using EmfGradientFillMode = SelneNo.FileFormats.Emf.Emf.Consts.EmfGradientFill;

/// <summary>
/// EMR_GRADIENTFILL Record - Handler
/// </summary>
internal sealed class GradientFillReader : EmfRecordHandlerBase
{
	#region METHODS

    /// <summary>
    /// Reads the record
    /// </summary>
    /// <param name="r">EmfRecord</param>
    /// <param name="reader">BinaryReader</param>
    /// <param name="ctx">ReadContext</param>
    /// <returns>flagFinalize</returns>
	public override bool ReadRecord(ref EmfRecord r, BinaryReader reader, ReadContext ctx)
	{
        // Built from the generic record r, which is replaced by this object at the end.
        EmfGradientFill rec = new EmfGradientFill(r);

        rec.Bounds  = RectangleIO.ReadRectangle(reader);
        rec.NVer    = reader.ReadInt32();
        rec.NTri    = reader.ReadInt32();
        rec.UlMode  = (EmfGradientFillMode)reader.ReadInt32();

        // Negative counts would make the array allocations below throw, so they are reported as
        // format errors first.
        if (rec.NVer < 0 || rec.NTri < 0)
            throw new SelneNo.CoreExceptions.ImageFormats.EmfException("Invalid Gradient fill object count in EMF image: " + rec.NVer + ", " + rec.NTri);

        if (reader.BaseStream.CanSeek)
        {
            // TriVertex objects take 16 bytes each, gradient objects at least 8 bytes each
            long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
            // Counts are widened to long so that multiplying by 16 cannot overflow int; for
            // example, NVer 1000 needs 16000 bytes left. Streams that cannot seek skip this check.
            if ((long)rec.NVer * 16 > remaining || (long)rec.NTri * 8 > remaining)
                throw new SelneNo.CoreExceptions.ImageFormats.EmfException("Invalid Gradient fill object count in EMF image: " + rec.NVer + ", " + rec.NTri);
        }

        //## READ GRADIENT FILL POINT =============================================
        EmfTriVertex[] vV = new EmfTriVertex[rec.NVer];
        for (int i = 0; i < vV.Length; i++)
                vV[i] = EmfTriVertexReader.ReadTriVertex(reader);

        //## READ TRIANGLE
        EmfGradientRectangle[] gR = new EmfGradientRectangle[rec.NTri];
        for (int i = 0; i < gR.Length; i++)
	        gR[i] = EmfGradientRectangleReader.ReadGradientRectangle(reader);

        byte[] bPad;
        switch (rec.UlMode)
        {
            case EmfGradientFillMode.GRADIENT_FILL_RECT_H:
            case EmfGradientFillMode.GRADIENT_FILL_RECT_V:
                // Rectangle modes read 4 bytes per gradient object, so NTri 3 reads 12 bytes;
                // triangle mode reads none, and any other mode throws.
                bPad = reader.ReadBytes(rec.NTri * 4);
                break;
            case EmfGradientFillMode.GRADIENT_FILL_TRIANGLE:
                bPad = null;
                break;
            default:
                throw new SelneNo.CoreExceptions.ImageFormats.EmfException("Invalid Gradient fill mode in EMF image: " + rec.UlMode);
        }

        rec.VertexData = new EmfVertexData()
                             {
                                 VertexObjects = vV, 
                                 VertexIndexes = gR,
                                 VertexPadding = bPad
                             };

	    // Replacing r hands the caller the typed record in place of the generic one.
	    r = rec;

		return true;
	}

	#endregion
}
