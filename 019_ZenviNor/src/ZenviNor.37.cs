/*
 * Holds several small internal types that share no state with one another. TransformCollection
 * copies a set of affine matrices and hands out one ArmatureState per matrix, whose world matrix
 * is recomputed from its own world matrix each time its children are asked for. TreeReader
 * rebuilds a tree of SplitNode records from a header byte stream: each node's flags pick which
 * fields follow, and branch nodes read a child list up to a terminator byte. The remaining types
 * do single jobs: an always-empty vertex and skin accessor, factories keyed on image options or
 * CAD type names, a disk file opener, a tag-to-code lookup, maker-note reader selection, and DWG
 * readers and writers for a four-corner solid and a block end.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using ZenviNor.Exif;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.GLB.Transforms;
using ZenviNor.FileFormats.Tiff;

/// <summary>
/// Pairs each copied matrix with a reusable ArmatureState, so the count, the matrices and the
/// children always have the same length.
/// </summary>
internal sealed class TransformCollection : ArmatureState, ICountedItems
{
    /// <summary>
    /// Matrix4x4 is a value type, so these are copies taken at construction, and later changes to
    /// the source transforms are not seen here.
    /// </summary>
    private readonly Matrix4x4[] matrices;
    /// <summary>
    /// The states are built once, on first use, and reused; every ApplyTransforms overwrites their
    /// world matrices in place, so an array returned earlier also shows the newest values.
    /// </summary>
    private Lazy<ArmatureState[]> states;

    public TransformCollection(AffineTransform[] transforms)
    {
        // The null check has to come before transforms.Length is read on the next line.
        ArgumentGuard.NotNull(transforms, ResourceStrings2.GetString(-923340302));
        matrices = new Matrix4x4[transforms.Length];

        for (int i = 0; i < matrices.Length; i++)
        {
            matrices[i] = transforms[i].Matrix;
        }

        states = new Lazy<ArmatureState[]>(CreateStates);
    }

    public int Count()
    {
        return matrices.Length;
    }

    public IReadOnlyList<Matrix4x4> Matrices()
    {
        return matrices;
    }

    /// <summary>
    /// Each call recomputes every child's world matrix from this node's current world matrix,
    /// rather than returning cached values.
    /// </summary>
    public IReadOnlyList<ArmatureState> Children()
    {
        return ApplyTransforms();
    }

    private ArmatureState[] CreateStates()
    {
        var result = new ArmatureState[matrices.Length];

        for (int i = 0; i < result.Length; i++)
        {
            result[i] = new ArmatureState();
        }

        return result;
    }

    public ArmatureState[] ApplyTransforms()
    {
        ArmatureState[] result = states.Value;

        for (int i = 0; i < result.Length; i++)
        {
            // Multiplies child matrix i by this collection's world matrix, in that argument order.
            // With an empty transforms array the loop does nothing and an empty array is returned.
            Matrix4x4 world = AffineTransform.Multiply((AffineTransform)matrices[i], (AffineTransform)GetWorldMatrix()).Matrix;
            result[i].SetWorldMatrix(world);
        }

        return result;
    }

    /// <summary>
    /// Flattens one level: an input that is not ICountedItems is yielded on its own, otherwise its
    /// children are yielded instead of it. As an iterator, this runs nothing until it is
    /// enumerated.
    /// </summary>
    public static IEnumerable<IMeshSkinner> EnumerateNodes(IMeshSkinner input)
    {
        var counted = input as ICountedItems;
        if (counted == null)
        {
            yield return input;
            yield break;
        }

        foreach (ArmatureState item in counted.Children())
        {
            yield return item;
        }
    }
}

/// <summary>
/// Stands in for a buffer with no elements. Counts and strides are zero, bone vectors and sparse
/// weights are zero or default, indexed access throws ArgumentOutOfRangeException, and setting
/// weights throws NotSupportedException.
/// </summary>
internal readonly struct EmptyAccessor : IVertexBuffer, ISkinWeights, IEquatable<EmptyAccessor>
{
    public void Clear()
    {
    }

    /// <summary>
    /// A constant hash matches the equality members, which treat every instance as equal.
    /// </summary>
    public override int GetHashCode()
    {
        return 0;
    }

    public override bool Equals(object obj)
    {
        return obj is EmptyAccessor;
    }

    public bool Equals(EmptyAccessor other)
    {
        return true;
    }

    public static bool operator ==(in EmptyAccessor left, in EmptyAccessor right)
    {
        return true;
    }

    public static bool operator !=(in EmptyAccessor left, in EmptyAccessor right)
    {
        return false;
    }

    public int GetJointCount()
    {
        return 0;
    }

    public int GetVertexCount()
    {
        return 0;
    }

    public int GetStride()
    {
        return 0;
    }

    Vector4 ISkinWeights.GetBoneOffset()
    {
        return Vector4.Zero;
    }

    Vector4 ISkinWeights.GetBoneScale()
    {
        return Vector4.Zero;
    }

    Vector4 ISkinWeights.GetBoneRotation()
    {
        return Vector4.Zero;
    }

    Vector4 ISkinWeights.GetBoneTranslation()
    {
        return Vector4.Zero;
    }

    /// <summary>
    /// Every index is out of range because the vertex count is zero.
    /// </summary>
    void IVertexBuffer.SetVector4(int index, Vector4 value)
    {
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923349246));
    }

    void IVertexBuffer.SetVector2(int index, Vector2 value)
    {
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923349225));
    }

    /// <summary>
    /// Copy yields an empty delta and Append ignores what it is given, so copying into or out of
    /// this accessor changes nothing.
    /// </summary>
    VertexDelta IVertexBuffer.Copy(IVertexBuffer source)
    {
        return VertexDelta.CreateEmpty();
    }

    void IVertexBuffer.Append(in VertexDelta delta)
    {
    }

    Vector4 IVertexBuffer.GetVector4(int index)
    {
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923349220));
    }

    Vector2 IVertexBuffer.GetVector2(int index)
    {
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923352863));
    }

    public SparseWeight8 GetSparseWeights()
    {
        SparseWeight8 weights;
        weights = default;
        return weights;
    }

    public void SetWeights2(in SparseWeight8 weights)
    {
        throw new NotSupportedException();
    }

    void ISkinWeights.SetWeights(VertexComponent[] components)
    {
        throw new NotSupportedException();
    }

    VertexComponent ISkinWeights.GetJoint(int index)
    {
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923352842));
    }

    /// <summary>
    /// Routes to SetWeights2, so both weight-setting paths throw the same NotSupportedException.
    /// </summary>
    void ISkinWeights.SetWeights(in SparseWeight8 weights)
    {
        SetWeights2(in weights);
    }
}

internal sealed class DefaultHandlerFactory : ICadFilterWithCriteria, IDataProvider
{
    /// <summary>
    /// Each construction registers a new PsdImageOptions in HandlerRegistry9, so creating several
    /// factories repeats the registration.
    /// </summary>
    internal DefaultHandlerFactory()
    {
        HandlerRegistry9.RegisterHandler(ResourceStrings2.GetString(-923696657), new PsdImageOptions());
    }

    public ImageFormat5 GetFormat()
    {
        return ImageFormat5.Psd;
    }

    public bool Matches(CadRasterImage2 image, ImageBase options)
    {
        // The type test runs first, so null options return false before the image is looked at.
        if (!(options is PsdImageOptions))
            return false;
        return image != null;
    }

    public IExporter GetFilterResult()
    {
        return new PsdImageExporter();
    }
}

internal sealed class FileSystemAccessor : IFileProvider
{
    public bool FileExists(string path)
    {
        return System.IO.File.Exists(path);
    }

    public System.IO.Stream OpenRead(string path)
    {
        // FileMode.Open throws if the file is missing, and FileShare.Read lets other readers open
        // the file while blocking writers. The caller owns the returned stream and must dispose
        // it.
        return new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
    }
}

internal sealed class TreeReader : CodecBase4
{
    /// <summary>
    /// A zero value ends a child list in ReadChildren, and it is also the flags given to a node
    /// whose flags were never set. Flags 1 mark a leaf, 3 a branch, and anything above maxFlag is
    /// rejected. valuesFlag and thresholdsFlag are bits tested in the class id.
    /// </summary>
    private byte endMarker;
    private byte valuesFlag = 2;
    private byte thresholdsFlag = 4;
    private byte leafFlag = 1;
    private byte branchFlag = 3;
    private byte maxFlag = 3;

    public TreeReader()
    {
    }

    internal override StyledElement CreateElement()
    {
        return new SplitNode();
    }

    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        // A null state throws here, while ProcessEntity returns false for the same case.
        if (state == null)
            throw new Exception(ResourceStrings2.GetString(-923393497));

        var node = element as SplitNode;
        if (node == null)
            return false;

        if (state.GetHeader() == null)
            return false;

        try
        {
            // The flags field is set from endMarker here only when the caller has not set it, never
            // from the stream, so the branch and leaf checks below only match if the caller set
            // flags beforehand; ReadChildren sets flags on each child it creates before this
            // call.
            if (node.GetFlags() == 0)
                node.SetFlags(endMarker);
            // Every node, branch or not, starts with a one-byte class id.
            node.SetClassId(state.GetHeader().ReadBytes(1)[0]);

            if (node.GetFlags() == branchFlag)
                return ReadChildren(state, node);

            // The Int16 count sizes the weights at two floats per entry, so a count of 3 reads 6
            // floats. A negative count makes the allocation throw, which the catch turns into
            // false.
            node.SetCount(state.GetHeader().ReadInt16());
            node.SetWeights(new float[2 * node.GetCount()]);
            for (int i = 0; i < 2 * node.GetCount(); i++)
                node.GetWeights()[i] = state.GetHeader().ReadFloat();

            // Leaf nodes stop after their weights.
            if (node.GetFlags() == leafFlag)
                return true;

            // Nodes whose flags are neither leaf nor branch also read a sample-size byte and then
            // optional values and thresholds.
            node.SetSampleSize(state.GetHeader().ReadBytes(1)[0]);

            if ((node.GetClassId() & valuesFlag) != 0)
            {
                node.SetValues(new float[node.GetCount()]);
                for (int i = 0; i < node.GetCount(); i++)
                    node.GetValues()[i] = state.GetHeader().ReadFloat();
            }

            if ((node.GetClassId() & thresholdsFlag) != 0)
            {
                // Reads sampleSize + count + 1 floats; a sample size of 4 with a count of 3 reads
                // 8.
                node.SetThresholds(state.GetHeader().ReadFloats(node.GetSampleSize() + node.GetCount() + 1));
            }
        }
        catch (Exception)
        {
            // Any read failure returns false and leaves the node partly filled.
            return false;
        }

        return true;
    }

    internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
    {
        if (state == null)
            return false;

        SplitNode node = element as SplitNode;
        if (node == null)
            return false;

        // Attaches the node to the element on top of the stack before the base processing runs; a
        // node read with an empty stack is not attached to anything.
        if (state.GetStack().Count > 0)
        {
            state.GetStack().Peek().GetChildren().Add(node);
        }

        return base.ProcessEntity(state, node);
    }

    /// <summary>
    /// Children are chained rather than stored in a list: the first child goes in the parent's
    /// Left, and each later child is linked from the one before it through SetParent. Right only
    /// holds the child being read. With flag bytes 1, 1, 0, two leaves A and B are read, Left is A,
    /// and A's parent link points to B.
    /// </summary>
    private bool ReadChildren(IRenderState2 state, SplitNode parent)
    {
        SplitNode last = null;
        byte flag;

        try
        {
            // Walks to the end of any existing chain, so new children are appended after it.
            for (last = parent.GetLeft(); last != null && last.GetParent() != null; last = last.GetParent())
            {
            }

            while (true)
            {
                // A Right child that was already set is read without consuming a flag byte;
                // otherwise a flag byte is read, and the terminator ends the loop.
                if (parent.GetRight() == null)
                {
                    flag = state.GetHeader().ReadBytes(1)[0];
                    if (flag == endMarker)
                        break;

                    // The exception is caught below and turned into false.
                    if (flag > maxFlag)
                        throw new Exception(ResourceStrings2.GetString(-923393094));

                    var child = new SplitNode();
                    child.SetFlags(flag);
                    parent.SetRight(child);
                }

                if (!ReadEntity(state, parent.GetRight()))
                    return false;

                if (parent.GetLeft() == null)
                    parent.SetLeft(last = parent.GetRight());
                else
                {
                    last?.SetParent(parent.GetRight());
                    last = parent.GetRight();
                }
                // Clearing Right makes the next pass read a fresh flag byte.
                parent.SetRight(null);
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
}

/// <summary>
/// The tag and the array are stored and returned as given, without copying.
/// </summary>
internal abstract class AttributeBase : StyledElement
{
    private byte tag;
    private float[] values;

    internal byte Tag()
    {
        return tag;
    }

    internal void SetTag(byte value)
    {
        tag = value;
    }

    internal float[] Values()
    {
        return values;
    }

    internal void SetValues(float[] value)
    {
        values = value;
    }
}

internal sealed class NameCodeResolver : IndexedItem5
{
    /// <summary>
    /// Uses ordinal, case-sensitive string equality and returns the first match in order; a tag
    /// that matches none of the nine strings, or a null tag, gives 0.
    /// </summary>
    public override int GetCode()
    {
        string name = GetTag();

        if (name == ResourceStrings2.GetString(-923369330))
            return 1;

        if (name == ResourceStrings2.GetString(-923369319))
            return 2;

        if (name == ResourceStrings2.GetString(-923369359))
            return 3;

        if (name == ResourceStrings2.GetString(-923369407))
            return 4;

        if (name == ResourceStrings2.GetString(-923369379))
            return 5;

        if (name == ResourceStrings2.GetString(-923369429))
            return 6;

        if (name == ResourceStrings2.GetString(-923369465))
            return 7;

        if (name == ResourceStrings2.GetString(-923369451))
            return 8;

        if (name == ResourceStrings2.GetString(-923368989))
            return 9;

        return 0;
    }
}

internal static class MakerNoteLocator
{
    /// <summary>
    /// A null result means that no reader exists for this make, so callers must check for it.
    /// </summary>
    public static MakerNote[] FindMakerNotes(TiffDataType[] tags, string make)
    {
        MakerNoteReaderBase reader = CreateReader(tags, make);
        if (reader != null)
            return reader.GetMakerNotes();

        return null;
    }

    private static MakerNoteReaderBase CreateReader(TiffDataType[] tags, string make)
    {
        // ToUpper uses the current culture, which makes the comparison case-insensitive; a null
        // make throws here.
        if (make.ToUpper() == ResourceStrings2.GetString(-923694335))
        {
            return new MakerNoteParser(tags);
        }

        return null;
    }
}

internal sealed class QuadCornerHandler : CadSolidEntity
{
    /// <summary>
    /// Reading the body is just reading the entity header, which calls back into OnReadHeader.
    /// </summary>
    public override void ReadBody()
    {
        ReadEntityHeader();
    }

    public override void Process(BitWriter5 writer)
    {
        WriteEntityHeader(writer);
    }

    protected override bool OnReadHeader(byte flags, short options, double elevation, double thickness)
    {
        // Each corner is stored as a 2D point, with its Z taken from the elevation argument.
        ReadPoint2DInto((Cad2DPoint)GetSolid().FirstCorner);
        GetSolid().FirstCorner.Z = elevation;

        ReadPoint2DInto((Cad2DPoint)GetSolid().SecondCorner);
        GetSolid().SecondCorner.Z = elevation;

        ReadPoint2DInto((Cad2DPoint)GetSolid().ThirdCorner);
        GetSolid().ThirdCorner.Z = elevation;

        ReadPoint2DInto((Cad2DPoint)GetSolid().FourthCorner);
        GetSolid().FourthCorner.Z = elevation;

        if ((options & 1) > 0)
            ReadPoint3DInto(GetSolid().ExtrusionDirection);

        // When option bit 2 is set, a stored double overrides the Z of all four corners.
        if ((options & 2) > 0)
        {
            double z = ReadDouble();

            GetSolid().FirstCorner.Z = z;
            GetSolid().SecondCorner.Z = z;
            GetSolid().ThirdCorner.Z = z;
            GetSolid().FourthCorner.Z = z;
        }
        GetSolid().Thickness = thickness;

        return true;
    }

    protected override void ComputeHeaderFlags(ref byte flags, ref short options, ref double? elevation, ref double? thickness)
    {
        // The write side takes the elevation from the first corner's Z only. For example, an
        // extrusion of (0,0,1) and a first-corner Z of 5 set option bits 1 and 2, giving options
        // 3.
        elevation = GetSolid().FirstCorner.Z;
        if (GetSolid().ExtrusionDirection.X != 0 || GetSolid().ExtrusionDirection.Y != 0 || GetSolid().ExtrusionDirection.Z != 0)
            options = (short)(options | 1);
        if (elevation != 0)
            options = (short)(options | 2);
        thickness = GetSolid().Thickness;
    }

    protected override bool WriteHeader(BitWriter5 writer, byte flags, short options, double elevation, double thickness)
    {
        // Values are written in the order OnReadHeader reads them: four corners, then the
        // extrusion and the elevation only when their option bits are set.
        reader.WritePoint2DCoords(GetSolid().FirstCorner);
        reader.WritePoint2DCoords(GetSolid().SecondCorner);
        reader.WritePoint2DCoords(GetSolid().ThirdCorner);
        reader.WritePoint2DCoords(GetSolid().FourthCorner);

        if ((options & 1) > 0)
            reader.WritePoint3DCoords(GetSolid().ExtrusionDirection);

        if ((options & 2) > 0)
        {
            reader.WriteReal(elevation);
        }

        return true;
    }
}

internal sealed class UnderlayDefinitionFactory : IBaseObjectProvider
{
    private CadObjectTypeName typeName;

    public UnderlayDefinitionFactory(CadObjectTypeName typeName)
    {
        this.typeName = typeName;
    }

    /// <summary>
    /// A new object is created on each call; type names other than the four handled ones throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public CadBaseObject GetBaseObject()
    {
        switch (typeName)
        {
            case CadObjectTypeName.DGNDEFINITION:
                return new CadDgnDefinition();

            case CadObjectTypeName.DWFDEFINITION:
                return new CadDwfDefinition();

            case CadObjectTypeName.PDFDEFINITION:
                return new CadPdfDefinition();

            case CadObjectTypeName.UNDERLAYDEFINITION:
                return new CadUnderlayDefinition();
        }

        throw new ArgumentOutOfRangeException();
    }
}

internal class BlockEndHandler : EntityHandlerBase
{
    protected CadBlockNameEntity blockName;

    /// <summary>
    /// Passes ENDBLK as the object type to the base class and keeps the entity as a block-name
    /// entity.
    /// </summary>
    public BlockEndHandler(BitWriter5 writer, CadBlockNameEntity entity, DimensionData data)
        : base(writer, entity, AcDbObjectType.ENDBLK, data)
    {
        blockName = entity;
    }

    protected override bool HasExtraData()
    {
        return true;
    }

    public override void WriteString(string value)
    {
        WriteStringField(value);
    }
}
