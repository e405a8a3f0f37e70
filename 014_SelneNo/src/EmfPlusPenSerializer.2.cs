using System.IO;

using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class EmfPlusPenSerializer
{
    #region Public Methods

    /// <summary>
    /// Reads the pen.
    /// </summary>
    /// <param name="dataSize">DataSize of an object</param>
    /// <param name="reader">Binary reader</param>
    /// <returns>Returns an object of <see cref="EmfPlusPen"/> type.</returns>
    public static EmfPlusPen ReadPen(int dataSize, BinaryReader reader)
    {
        EmfPlusPen pen = new EmfPlusPen();

        long basePSPos = reader.BaseStream.Position;

        pen.Version = EmfPlusGraphicsVersionSerializer.ReadGraphicsVersion(reader);
        pen.Type = reader.ReadInt32();
        pen.PenData = PenDataSerializer.ReadPenData(reader);

        // brush object is an optional field within Pen object
        int brushObjSize = dataSize - (int)(reader.BaseStream.Position - basePSPos);
        pen.BrushObject = EmfPlusBrushSerializer2.ReadBrush(brushObjSize, reader);

        return pen;
    }

    /// <summary>
    /// Writes the pen.
    /// </summary>
    /// <param name="pen">The pen.</param>
    /// <param name="writer">Binary writer</param>
    /// <param name="context">The write context.</param>
    public static void WritePen(EmfPlusPen pen, BinaryWriter writer, RecordWriteContext context)
    {
        EmfPlusGraphicsVersionSerializer.WriteGraphicsVersion(pen.Version, writer);
        writer.Write(pen.Type);
        PenDataSerializer.WritePenData(pen.PenData, writer);
        EmfPlusBrushSerializer2.WriteBrush(pen.BrushObject, writer, context);
    }

    #endregion
}
