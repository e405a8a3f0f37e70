/*
 * Reads one mesh entry from the render state's header stream into a new FloatSampleBuffer and,
 * during processing, attaches it to the current parent. ReadEntity must consume the fields in the
 * stream's exact order. Vertex samples go into the buffer, while the counts, the second float
 * array, the flag byte and the normals stay on this object.
 */
using System;

internal sealed class MeshRecord : MeshDecoderBase
{
    #region Fields

    private int vertexCount;
    private int normalCount;
    private float[] coordinates;
    private byte flags;
    private float[] normals;

    #endregion

    #region Properties

    internal int GetVertexCount2()
    {
        return vertexCount;
    }

    private void SetVertexCount(int value)
    {
        vertexCount = value;
    }

    internal int GetNormalCount2()
    {
        return normalCount;
    }

    private void SetNormalCount(int value)
    {
        normalCount = value;
    }

    internal float[] GetCoordinates()
    {
        return coordinates;
    }

    private void SetCoordinates(float[] value)
    {
        coordinates = value;
    }

    internal byte GetFlags()
    {
        return flags;
    }

    private void SetFlags(byte value)
    {
        flags = value;
    }

    internal float[] GetNormals2()
    {
        return normals;
    }

    private void SetNormals(float[] value)
    {
        normals = value;
    }

    internal int GetElementSize()
    {
        return 6;
    }

    #endregion

    #region Methods

    internal override StyledElement CreateEntity()
    {
        return new FloatSampleBuffer();
    }

    /// <summary>
    /// A null state throws, but a wrong element type or a missing header returns false. The layout
    /// is: a vertex count, three floats per vertex, a second count and that many floats, one flag
    /// byte, then the optional triples. Example: a vertex count of 2 reads 6 floats. Any exception
    /// while reading, such as a short stream, returns false.
    /// </summary>
    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        if (state == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923393497));
        }

        FloatSampleBuffer buffer = element as FloatSampleBuffer;
        if (buffer == null)
        {
            return false;
        }

        if (state.GetHeader() == null)
        {
            return false;
        }

        try
        {
            // A fresh six-slot array on each call means triples that the flags leave out read as
            // zero.
            SetNormals(new float[GetElementSize()]);
            SetVertexCount(state.GetHeader().ReadInt32());
            buffer.SetSamples(state.GetHeader().ReadSingles(3 * GetVertexCount2()));
            SetNormalCount(state.GetHeader().ReadInt32());
            SetCoordinates(state.GetHeader().ReadSingles(GetNormalCount2()));
            SetFlags(state.GetHeader().ReadBytes(1)[0]);

            if ((GetFlags() & 4) != 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    GetNormals2()[i] = state.GetHeader().ReadSingle();
                }
            }

            if ((GetFlags() & 8) != 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    GetNormals2()[i + 3] = state.GetHeader().ReadSingle();
                }
            }

            // With bit 16 set, the base reader continues from the same header position and its
            // result is returned; otherwise reading ends with true.
            if ((GetFlags() & 16) != 0)
            {
                return base.ReadEntity(state, buffer);
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Unlike ReadEntity, a null state returns false here. The buffer joins the top stack entry's
    /// children only when the stack is non-empty.
    /// </summary>
    internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
    {
        if (state == null)
        {
            return false;
        }

        FloatSampleBuffer buffer = element as FloatSampleBuffer;
        if (buffer == null)
        {
            return false;
        }

        if (state.GetStack().Count > 0)
        {
            state.GetStack().Peek().GetChildren().Add(buffer);
        }

        return base.ProcessEntity(state, buffer);
    }

    #endregion
}
