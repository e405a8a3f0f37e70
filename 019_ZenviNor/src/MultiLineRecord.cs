/*
 * Reads and writes a multiline entity in binary form and links it to its style. HasExtendedData
 * reads the scale, justification, start point, extrusion, open/closed value, style element count
 * and vertex count. It then reads each vertex's three points and, per style element, a counted
 * list of element parameters and one of area parameters, flattened into one sequence per block.
 * HasExtraData writes the same fields in the same order, walking the flat lists with running
 * offsets. ReadExtraData sets the style handle from the first code-5 reference that resolves to a
 * multiline style handler.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class MultiLineRecord : CadEntityHandler2
{
    /// <summary>
    /// Not readonly because OnEntityAssigned replaces it when another entity is attached.
    /// </summary>
    private CadMultiLine multiLine;

    public MultiLineRecord(CadMultiLine CadFile, AcDbObjectType ObjectType, DimensionData data)
        : base(CadFile, ObjectType, data)
    {
        multiLine = CadFile;
    }

    public override void ReadExtraData(EntityCollection entities)
    {
        base.ReadExtraData(entities);
        foreach (HandleEntry item in GetReferences())
        {
            // Only references with code 5 are candidates for the style link.
            if (item.GetCode() != 5)
            {
                continue;
            }
            // References that don't resolve to a multiline style handler are skipped; the first
            // one that does is used and the search stops.
            if (!(entities.FindByHandle(item.GetHandle()) is MLineStyleObjectHandler styleHandler))
            {
                continue;
            }
            multiLine.StyleObjectHandle = styleHandler.GetMLineStyle().ObjectHandle;
            return;
        }
    }

    public override bool HasExtendedData()
    {
        multiLine.Scale = ReadDoubleField();
        multiLine.Justification = ReadByteValue();
        Read3DPointInto(multiLine.StartPoint);
        Read3DPointInto(multiLine.ExtrusionDirection);
        multiLine.OpenClosed = ReadShort();
        multiLine.NumberOfStyleElements = ReadByteValue();
        multiLine.NumberOfVertices = ReadShort();
        // A zero or negative vertex count reads no vertex blocks.
        for (int i = 0; i < multiLine.NumberOfVertices; i++)
        {
            CadMultiLineVectorBlock cadMultiLineVectorBlock = new CadMultiLineVectorBlock();
            Read3DPointInto(cadMultiLineVectorBlock.Vertex);
            Read3DPointInto(cadMultiLineVectorBlock.SegmentDirection);
            Read3DPointInto(cadMultiLineVectorBlock.MilterVector);
            // All style elements share flat lists; for example, two elements with 2 and 3
            // parameters give ElementParametersCount [2, 3] and five doubles in ElementParameters.
            for (int j = 0; j < multiLine.NumberOfStyleElements; j++)
            {
                short num = ReadShort();
                cadMultiLineVectorBlock.ElementParametersCount.Add(num);
                for (int k = 0; k < num; k++)
                {
                    cadMultiLineVectorBlock.ElementParameters.Add(ReadDoubleField());
                }
                short num2 = ReadShort();
                cadMultiLineVectorBlock.AreaParametersCount.Add(num2);
                for (int l = 0; l < num2; l++)
                {
                    cadMultiLineVectorBlock.AreaParameters.Add(ReadDoubleField());
                }
            }
            multiLine.VectorBlocks.Add(cadMultiLineVectorBlock);
        }
        return true;
    }

    internal override string ReadText()
    {
        return ReadLabel();
    }

    internal override void WriteText(string value)
    {
        WriteLabel(value);
    }

    protected override bool HasExtraData(BitWriter5 writer)
    {
        reader.WriteDouble(multiLine.Scale);
        reader.WriteByte((byte)multiLine.Justification);
        reader.WritePoint3D(multiLine.StartPoint);
        reader.WritePoint3D(multiLine.ExtrusionDirection);
        // The open/closed value read earlier is written back.
        reader.WriteSmallInt(multiLine.OpenClosed);
        reader.WriteByte((byte)multiLine.NumberOfStyleElements);
        // The stored vertex count is written, not VectorBlocks.Count, so the two must agree for
        // the output to read back correctly.
        reader.WriteSmallInt(multiLine.NumberOfVertices);
        foreach (CadMultiLineVectorBlock cadMultiLineVectorBlock in multiLine.VectorBlocks)
        {
            reader.WritePoint3D(cadMultiLineVectorBlock.Vertex);
            reader.WritePoint3D(cadMultiLineVectorBlock.SegmentDirection);
            reader.WritePoint3D(cadMultiLineVectorBlock.MilterVector);
            // Running offsets into the flat lists; with counts [2, 3], element 0 writes
            // ElementParameters[0] and [1], and element 1 writes [2] through [4].
            int elementOffset = 0;
            int areaOffset = 0;
            // Each block's count lists need at least NumberOfStyleElements entries, or the
            // indexing below throws.
            for (int num = 0; num < multiLine.NumberOfStyleElements; num++)
            {
                short num2 = cadMultiLineVectorBlock.ElementParametersCount[num];
                reader.WriteSmallInt(num2);
                for (int j = 0; j < num2; j++)
                {
                    double value = cadMultiLineVectorBlock.ElementParameters[elementOffset + j];
                    reader.WriteDouble(value);
                }
                elementOffset += num2;
                short num3 = cadMultiLineVectorBlock.AreaParametersCount[num];
                reader.WriteSmallInt(num3);
                for (int i = 0; i < num3; i++)
                {
                    reader.WriteDouble(cadMultiLineVectorBlock.AreaParameters[areaOffset + i]);
                }
                areaOffset += num3;
            }
        }
        return true;
    }

    protected override void OnEntityAssigned(CadEntityBase entity)
    {
        // The cast throws if the assigned entity isn't a CadMultiLine.
        multiLine = (CadMultiLine)entity;
    }
}
