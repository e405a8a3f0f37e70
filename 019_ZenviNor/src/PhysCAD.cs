/*
 * Reads and writes CAD drawing records in a binary format, and holds a few small helper types.
 * ViewportTableEntry2 fills a viewport table object from fields read in a fixed order, writes them
 * back in the same order, and later resolves its owner and visual-style handles.
 * EvaluationGraphObject2 reads an evaluation graph's header, nodes and edges, collects trailing
 * object references in ReadTail, and resolves owners from them in ReadExtraData. The remaining
 * classes serialize single records field by field, or provide a boolean flag with value equality,
 * a 2D float vector, and a lookup table of data-type sizes and names.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal class ViewportTableEntry2 : CadOwnedObjectEntry
{
    /// <summary>
    /// Set once by the constructor through SetViewport; every read and write step goes through
    /// GetViewport to reach this same object.
    /// </summary>
    private ZenviNor.FileFormats.Cad.CadTables.CadVportTableObject viewport;

    public ViewportTableEntry2(ZenviNor.FileFormats.Cad.CadTables.CadVportTableObject cadObject, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType acDbObjectType, DimensionData acadVersion) : base(cadObject, acDbObjectType, acadVersion)
    {
        this.SetViewport(cadObject);
    }

    protected ZenviNor.FileFormats.Cad.CadTables.CadVportTableObject GetViewport()
    {
        return this.viewport;
    }

    protected void SetViewport(ZenviNor.FileFormats.Cad.CadTables.CadVportTableObject value)
    {
        this.viewport = value;
    }

    /// <summary>
    /// Reads the viewport's fields in stream order, so this sequence must stay aligned with
    /// ShouldWriteChildren and with the empty virtual hooks that subclasses override. The view-mode
    /// bits come in two places: four bits from ComposeViewMode, then bit 3 after the corner points.
    /// </summary>
    public override bool ShouldReadChildren()
    {
        GetViewport().Name = base.GetTextValue();
        GetViewport().ViewHeight = base.ReadDoubleField();
        // The second double is divided by ViewHeight to store a ratio; for example height 10 and
        // value 16 give 1.6. A zero height makes the double division return infinity or NaN
        // instead of throwing.
        double num = base.ReadDoubleField();
        GetViewport().ViewAspectRatio = num / GetViewport().ViewHeight;
        GetViewport().UseAspectRatio = false;
        base.ReadPoint2DInto(GetViewport().CenterPoint);
        base.Read3DPointInto(GetViewport().ViewTargetPoint);
        base.Read3DPointInto(GetViewport().ViewDirection);
        GetViewport().ViewTwistAngle = base.ReadDoubleField();
        GetViewport().LensLength = base.ReadDoubleField();
        GetViewport().FrontClipping = base.ReadDoubleField();
        GetViewport().BackClipping = base.ReadDoubleField();
        this.ComposeViewMode();
        this.ReadHeaderExtension();
        this.ReadTrailer();
        base.ReadPoint2DInto(GetViewport().LowerLeft);
        base.ReadPoint2DInto(GetViewport().UpperRight);
        // Bit 3 (value 8) is ORed into the mode that ComposeViewMode built. For example, 21 with
        // this bit set becomes 29.
        GetViewport().ViewMode |= (short)(Convert.ToInt32(this.ReadBit()) << 3);
        GetViewport().CircleSides = this.ReadShort();
        GetViewport().FastZoom = Convert.ToInt16(this.ReadBit());
        this.ApplyUcsIcon();
        GetViewport().GridOnOff = Convert.ToInt16(this.ReadBit());
        base.ReadPoint2DInto(GetViewport().GridSpacing);
        GetViewport().SnapOnOff = Convert.ToInt16(this.ReadBit());
        GetViewport().SnapStyle = Convert.ToInt16(this.ReadBit());
        GetViewport().SnapIsopair = this.ReadShort();
        GetViewport().SnapRotationAngle = base.ReadDoubleField();
        base.ReadPoint2DInto(GetViewport().SnapPoint);
        base.ReadPoint2DInto(GetViewport().SnapSpacing);
        this.ReadViewExtension();
        this.ReadFooter();
        return true;
    }

    /// <summary>
    /// Writes the viewport in the same order that ShouldWriteChildren reads it, but the name is not
    /// written here. Each virtual hook is paired with its read-side counterpart.
    /// </summary>
    public override bool ShouldWriteChildren()
    {
        base.reader.WriteDouble(GetViewport().ViewHeight);
        // Undoes the division done when reading: ratio 1.6 times height 10 writes 16 back.
        double num = GetViewport().ViewAspectRatio * GetViewport().ViewHeight;
        base.reader.WriteDouble(num);
        base.reader.WritePoint2DCoords(GetViewport().CenterPoint);
        base.reader.WritePoint3D(GetViewport().ViewTargetPoint);
        base.reader.WritePoint3D(GetViewport().ViewDirection);
        base.reader.WriteDouble(GetViewport().ViewTwistAngle);
        base.reader.WriteDouble(GetViewport().LensLength);
        base.reader.WriteDouble(GetViewport().FrontClipping);
        base.reader.WriteDouble(GetViewport().BackClipping);
        this.WriteViewModeFlags();
        this.WriteHeaderExtension();
        this.WriteTrailer();
        base.reader.WritePoint2DCoords(GetViewport().LowerLeft);
        base.reader.WritePoint2DCoords(GetViewport().UpperRight);
        // Takes out only bit 3, to match the single bit read after UpperRight.
        int num2 = (GetViewport().ViewMode & 8) >> 3;
        base.reader.WriteFlag(num2 > 0);
        base.reader.WriteSmallInt(GetViewport().CircleSides);
        base.reader.WriteFlag(GetViewport().FastZoom > 0);
        // Despite its name, this call writes the two UCS icon flags; it does not read them.
        this.ReadUcsIconValue();
        base.reader.WriteFlag(GetViewport().GridOnOff > 0);
        base.reader.WritePoint2DCoords(GetViewport().GridSpacing);
        base.reader.WriteFlag(GetViewport().SnapOnOff > 0);
        base.reader.WriteFlag(GetViewport().SnapStyle > 0);
        base.reader.WriteSmallInt(GetViewport().SnapIsopair);
        base.reader.WriteDouble(GetViewport().SnapRotationAngle);
        base.reader.WritePoint2DCoords(GetViewport().SnapPoint);
        base.reader.WritePoint2DCoords(GetViewport().SnapSpacing);
        this.WriteViewExtension();
        this.WriteFooter();
        return true;
    }

    /// <summary>
    /// Only viewports with a non-empty name are added to the document's viewport list.
    /// </summary>
    public override void ReadCommonData(CadDocument2 document)
    {
        if (!string.IsNullOrEmpty(GetViewport().Name))
        {
            document.GetVports().Add(GetViewport());
        }
    }

    /// <summary>
    /// Resolves each owned handle against the loaded entities. A VportRecord supplies its table's
    /// handle as the soft owner. A VisualStyleObject2 sets the visual style only when its entry
    /// code is 5. When several entries match, the last one wins.
    /// </summary>
    public override void ReadExtraData(EntityCollection entities)
    {
        base.ReadExtraData(entities);
        foreach (HandleEntry entry in base.GetOwnedItems())
        {
            long handle = this.ComputeRelativeHandle(entry);
            DwgObjectReader foundObject = entities.FindByHandle(handle);
            VportRecord vportRecord = foundObject as VportRecord;
            if (vportRecord != null)
            {
                GetViewport().SoftOwner = vportRecord.GetVportTable().ObjectHandle;
            }
            VisualStyleObject2 visualStyle = foundObject as VisualStyleObject2;
            if (visualStyle != null && entry.GetCode() == 5)
            {
                GetViewport().VisualStyleHandle = visualStyle.GetVisualStyle().ObjectHandle;
            }
        }
    }

    internal override string ReadText()
    {
        return this.ReadLabel();
    }

    internal override void WriteText(string text)
    {
        this.WriteLabel(text);
    }

    protected override string GetHandleString()
    {
        return GetViewport().Name;
    }

    protected override bool GetIsLinked()
    {
        return false;
    }

    protected override bool GetIsShared()
    {
        return false;
    }

    /// <summary>
    /// Builds ViewMode from four consecutive bits placed at positions 0, 1, 2 and 4, leaving bit 3
    /// for the later read. For example, the bits 1, 0, 1, 1 give 1 | 4 | 16 = 21.
    /// </summary>
    protected void ComposeViewMode()
    {
        ZenviNor.FileFormats.Cad.CadTables.CadVportTableObject target = GetViewport();
        int bit0 = Convert.ToInt32(this.ReadBit());
        var bit1 = Convert.ToInt32(this.ReadBit()) << 1;
        var bit2 = Convert.ToInt32(this.ReadBit()) << 2;
        var bit4 = Convert.ToInt32(this.ReadBit()) << 4;
        
        target.ViewMode = (short)(bit0 | bit1 | bit2 | bit4);
    }

    /// <summary>
    /// The first bit sets UcsIcon to 1 and the second adds 2, so both bits set give 3. If the first
    /// bit is clear, the second adds to whatever value UcsIcon already holds.
    /// </summary>
    protected void ApplyUcsIcon()
    {
        if (this.ReadBit())
        {
            GetViewport().UcsIcon = 1;
        }
        if (this.ReadBit())
        {
            GetViewport().UcsIcon += 2;
        }
    }

    protected virtual void ReadHeaderExtension()
    {
    }

    protected virtual void ReadViewExtension()
    {
    }

    protected virtual byte ReadByteField2()
    {
        return this.ReadByteValue();
    }

    protected virtual void ReadTrailer()
    {
    }

    protected virtual void ReadFooter()
    {
    }

    /// <summary>
    /// Writes bits 1, 2, 4 and 16 in the same order that ComposeViewMode reads them.
    /// </summary>
    protected void WriteViewModeFlags()
    {
        short viewMode = GetViewport().ViewMode;
        base.reader.WriteFlag((viewMode & 1) > 0);
        base.reader.WriteFlag((viewMode & 2) > 0);
        base.reader.WriteFlag((viewMode & 4) > 0);
        base.reader.WriteFlag((viewMode & 16) > 0);
    }

    /// <summary>
    /// Writes bits 1 and 2 of UcsIcon in the order that ApplyUcsIcon reads them.
    /// </summary>
    protected void ReadUcsIconValue()
    {
        short ucsIcon = GetViewport().UcsIcon;
        base.reader.WriteFlag((ucsIcon & 1) > 0);
        base.reader.WriteFlag((ucsIcon & 2) > 0);
    }

    protected virtual void WriteHeaderExtension()
    {
    }

    protected virtual void WriteViewExtension()
    {
    }

    protected virtual void WriteByteField2(byte value)
    {
        base.reader.WriteByte(value);
    }

    protected virtual void WriteTrailer()
    {
    }

    protected virtual void WriteFooter()
    {
    }
}
internal sealed class AttributeObjectReader : CadPersSubentManagerObject
{
    public override void ReadBody()
    {
        // The buffer is cleared before the base body read runs, so values from an earlier read do
        // not carry over.
        this.ClearBuffer();
        base.ReadBody();
    }

    /// <summary>
    /// Reads 32-bit integers while the position stays more than 3 below the value from
    /// GetOwnerHandle, which serves here as an end position. The loop also stops right after a read
    /// that leaves the difference of that value minus the position minus 1 equal to 1, that is,
    /// exactly 2 units left.
    /// </summary>
    protected override void ReadAttribute90List()
    {
        while (this.GetPosition() < this.GetOwnerHandle() - 3L)
        {
            this.persSubentManager.Attribute90List.Add(this.ReadInt());
            if (this.GetOwnerHandle() - this.GetPosition() - 1L == 1L)
            {
                break;
            }
        }
    }

    internal override string ReadText()
    {
        return this.ReadString();
    }

    protected override void ReadTail()
    {
        // Moves to the owner-handle position before the base tail read, so the tail starts there
        // wherever the attribute list stopped.
        this.SeekToOwnerHandle();
        base.ReadTail();
    }
}
internal class EvaluationGraphObject2 : DwgObjectReader
{
    private readonly ZenviNor.FileFormats.Cad.CadObjects.CadAcadEvaluationGraph evaluationGraph;

    /// <summary>
    /// Filled by ReadTail with references found after the body, and used only later by
    /// ReadExtraData.
    /// </summary>
    private List<HandleEntry> pendingHandles;

    public EvaluationGraphObject2(ZenviNor.FileFormats.Cad.CadObjects.CadAcadEvaluationGraph cadObject, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType acDbObjectType, DimensionData acadVersion) : base(cadObject, acDbObjectType, acadVersion)
    {
        this.evaluationGraph = cadObject;
        this.SetPendingHandles(new List<HandleEntry>());
    }

    /// <summary>
    /// Field order matters: handle, extended data, reactor count, the flag that says the extended
    /// dictionary is missing, storage flag, soft owner, then one reactor handle per counted
    /// reactor. The hard owner is read only when that flag is false. After the two graph values
    /// come the count-prefixed node and edge lists. A count of zero or less leaves a list empty.
    /// </summary>
    public override void ReadBody()
    {
        this.evaluationGraph.ObjectHandle = this.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        base.ReadExtendedData(this.evaluationGraph.XdataContainer);
        this.GetHelpReader().OnWriteStart();
        this.evaluationGraph.Numreactors = this.ReadInt();
        bool property = this.GetHelpReader().ReadXDictionaryMissingFlag();
        this.evaluationGraph.StorageFlag = this.GetHelpReader().ReadStorageFlag();
        this.evaluationGraph.SoftOwner = this.ComputeRelativeHandle(this.ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        for (int i = 0; i < this.evaluationGraph.Numreactors; i++)
        {
            this.evaluationGraph.Reactors.Add(this.ComputeRelativeHandle(this.ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904)));
        }
        if (!property)
        {
            this.evaluationGraph.HardOwner = this.ComputeRelativeHandle(this.ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        }
        this.evaluationGraph.SetGraphValue1(this.ReadInt());
        this.evaluationGraph.SetGraphValue2(this.ReadInt());
        int nodeCount = this.ReadInt();
        for (int i = 0; i < nodeCount; i++)
        {
            ZenviNor.FileFormats.Cad.CadObjects.CadAcadEvaluationGraphNode cadAcadEvaluationGraphNode = new ZenviNor.FileFormats.Cad.CadObjects.CadAcadEvaluationGraphNode();
            cadAcadEvaluationGraphNode.Id = this.ReadInt();
            cadAcadEvaluationGraphNode.EdgeFlags = this.ReadInt();
            cadAcadEvaluationGraphNode.NextId = this.ReadInt();
            cadAcadEvaluationGraphNode.EvaluationExprHandle = this.ComputeRelativeHandle(this.ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
            // Each node reads as many integers as its Node array holds, so the array's length set
            // by the node type controls how much is read.
            for (int j = 0; j < cadAcadEvaluationGraphNode.Node.Length; j++)
            {
                cadAcadEvaluationGraphNode.Node[j] = this.ReadInt();
            }
            this.evaluationGraph.NodeInfo.Add(cadAcadEvaluationGraphNode);
        }
        int edgeCount = this.ReadInt();
        for (int i = 0; i < edgeCount; i++)
        {
            ZenviNor.FileFormats.Cad.CadObjects.CadAcadEvaluationGraphEdge cadAcadEvaluationGraphEdge = new ZenviNor.FileFormats.Cad.CadObjects.CadAcadEvaluationGraphEdge();
            cadAcadEvaluationGraphEdge.Id = this.ReadInt();
            cadAcadEvaluationGraphEdge.NextId = this.ReadInt();
            cadAcadEvaluationGraphEdge.Edge1 = this.ReadInt();
            cadAcadEvaluationGraphEdge.Edge2 = this.ReadInt();
            cadAcadEvaluationGraphEdge.Edge3 = this.ReadInt();
            // As with nodes, the size of the OutEdge array decides how many integers each edge
            // reads.
            for (int j = 0; j < cadAcadEvaluationGraphEdge.OutEdge.Length; j++)
            {
                cadAcadEvaluationGraphEdge.OutEdge[j] = this.ReadInt();
            }
            this.evaluationGraph.EdgeInfo.Add(cadAcadEvaluationGraphEdge);
        }
    }

    /// <summary>
    /// Handles with code 4, and those with code 8, 6 or 12, fill SoftOwner only while it is still
    /// empty, and only when the handle resolves to a loaded object. A handle that does not resolve
    /// is skipped. Code 3 sets HardOwner straight from the computed handle without a lookup, and a
    /// later code-3 entry overwrites an earlier one.
    /// </summary>
    public override void ReadExtraData(EntityCollection entities)
    {
        foreach (HandleEntry entry in this.GetPendingHandles())
        {
            if (entry.GetCode() == 4)
            {
                if (string.IsNullOrEmpty(this.evaluationGraph.SoftOwner))
                {
                    long handle = this.ComputeRelativeHandle(entry);
                    DwgObjectReader foundObject = entities.FindByHandle(handle);
                    if (foundObject == null)
                    {
                        continue;
                    }
                    this.evaluationGraph.SoftOwner = foundObject.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
                }
            }
            else if (entry.GetCode() == 8 || entry.GetCode() == 6 || entry.GetCode() == 12)
            {
                if (string.IsNullOrEmpty(this.evaluationGraph.SoftOwner))
                {
                    long handle2 = this.ComputeRelativeHandle(entry);
                    DwgObjectReader foundObject = entities.FindByHandle(handle2);
                    if (foundObject == null)
                    {
                        continue;
                    }
                    this.evaluationGraph.SoftOwner = foundObject.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
                }
            }
            if (entry.GetCode() == 3)
            {
                long handle3 = this.ComputeRelativeHandle(entry);
                this.evaluationGraph.HardOwner = handle3.ToString(ResourceStrings2.GetString(-923316904));
            }
        }
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        // The graph is added to the document's general object table, not to a named table.
        CadObjectList objects = document.GetObjectTable();
        objects.Add(this.evaluationGraph);
    }

    protected List<HandleEntry> GetPendingHandles()
    {
        return this.pendingHandles;
    }

    protected void SetPendingHandles(List<HandleEntry> value)
    {
        this.pendingHandles = value;
    }

    /// <summary>
    /// Collects object references until the position comes within 24 of the stream's length, so a
    /// trailing region of that size is left unread.
    /// </summary>
    protected override void ReadTail()
    {
        int trailerSize = 24;
        while (this.GetPosition() < this.GetStream().GetLength() - trailerSize)
        {
            this.GetPendingHandles().Add(this.ReadObjectRef());
        }
    }
}
internal sealed class BooleanFlag2 : INamed3, IEquatable<BooleanFlag2>
{
    private bool enabled;

    public BooleanFlag2(bool value)
    {
        this.SetEnabled(value);
    }

    public bool GetEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    /// <summary>
    /// Builds the name by formatting a prefix string with one of two state strings, chosen by the
    /// flag's value.
    /// </summary>
    public string GetName()
    {
        var format = ResourceStrings2.GetString(-923404467);
        var prefix = ResourceStrings2.GetString(-923407418);
        string state;
        string result;
        
        if (this.GetEnabled())
        {
            state = ResourceStrings2.GetString(-923454901);
        }
        else
        {
            state = ResourceStrings2.GetString(-923392297);
        }
        result = string.Format(format, prefix, state);
        return (result);
    }

    /// <summary>
    /// Two flags are equal when their boolean values match; a null argument gives false.
    /// </summary>
    public bool Equals(BooleanFlag2 other)
    {
        if (other == null) return false;
        return (this.GetEnabled().Equals(other.GetEnabled()));
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Requires exactly the same runtime type before comparing values.
        if (this.GetType() != obj.GetType()) return false;
        return Equals(obj as BooleanFlag2);
    }

    public override int GetHashCode()
    {
        bool enabledValue = this.GetEnabled();
        // Hashes a fixed string joined with the flag's "True" or "False" text, so equal flags
        // always hash alike, as Equals requires.
        return (ResourceStrings2.GetString(-923404507) + enabledValue.ToString()).GetHashCode();
    }

    /// <summary>
    /// Returns a new, separate instance with the same value, so changing the copy leaves this flag
    /// unchanged.
    /// </summary>
    internal BooleanFlag2 CloneFlag()
    {
        return new BooleanFlag2(this.GetEnabled());
    }
}
internal sealed partial class NamedOwnerReference : TypedWrapper
{
    /// <summary>
    /// Both fields are readonly, so they can be set only during construction and never change after
    /// that.
    /// </summary>
    private readonly string name;

    private readonly OwnerHandle owner;

    /// <summary>
    /// A static factory method; it only calls the constructor with the given coded value.
    /// </summary>
    internal static NamedOwnerReference Create(CodedValue value)
    {
        return new NamedOwnerReference(value);
    }

    public OwnerHandle GetOwner()
    {
        return this.owner;
    }

    public string GetName()
    {
        return this.name;
    }
}
internal sealed class Vector23
{
    public readonly float X;

    public readonly float Y;

    public Vector23(float x, float y)
    {
        this.X = x;
        this.Y = y;
    }

    /// <summary>
    /// The * operator returns the dot product, a scalar, not a vector. For example, (1,2)*(3,4) = 3
    /// + 8 = 11.
    /// </summary>
    public static float operator *(Vector23 a, Vector23 b)
    {
        return a.X * b.X + a.Y * b.Y;
    }

    public float Length()
    {
        return (float)Math.Sqrt(this.X * this.X + this.Y * this.Y);
    }

    /// <summary>
    /// Returns the direction in radians, in the range -π to π, measured from the positive X axis.
    /// </summary>
    public float Angle()
    {
        return (float)Math.Atan2(this.Y, this.X);
    }

    /// <summary>
    /// Returns the angle between the two vectors without a sign, from 0 to π. For example, (1,0)
    /// and (0,2) give dot 0, cosine 0, and π/2. A zero-length vector makes the cosine NaN or
    /// infinite, and the result is then NaN.
    /// </summary>
    public float AngleTo(Vector23 other)
    {
        float cosine = this * other / (this.Length() * other.Length());
        if (float.IsNaN(cosine) || float.IsInfinity(cosine))
        {
            return float.NaN;
        }
        // Rounding can push the cosine slightly past 1 or -1, so it is clamped before Acos.
        return (float)Math.Acos(Math.Max(-1f, Math.Min(1f, cosine)));
    }

    public Vector23 Negate()
    {
        return new Vector23(-this.X, -this.Y);
    }

    /// <summary>
    /// Returns a new vector of the given length, pointing in this vector's direction turned by
    /// angleDelta; it is not added to this vector. For example, (1,0) turned by π/2 with length 3
    /// gives about (0,3).
    /// </summary>
    public Vector23 PolarOffset(float angleDelta, float length)
    {
        float angle = this.Angle() + angleDelta;
        return new Vector23(length * (float)Math.Cos(angle), length * (float)Math.Sin(angle));
    }
}
internal sealed class DataTypeTable
{
    /// <summary>
    /// Indexed by the integer value of the enum, so it must be filled with one entry per value
    /// before GetTypeSize is used.
    /// </summary>
    public static int[] TypeSizes;

    public static int GetTypeSize(ConvertContext type)
    {
        return TypeSizes[(int)type];
    }

    /// <summary>
    /// Maps each supported value to its display name; any other value throws NotSupportedException,
    /// with the value added to the message.
    /// </summary>
    public static string GetTypeName(ConvertContext type)
    {
        switch (type)
        {
            case ConvertContext.ATTR_UBYTE:
                return ResourceStrings2.GetString(-922798538);
            case ConvertContext.ATTR_UINT16:
                return ResourceStrings2.GetString(-922798587);
            case ConvertContext.EMBEDDED_DATA:
                return ResourceStrings2.GetString(-922798573);
            case ConvertContext.EMBEDDED_DATA_BYTE:
                return ResourceStrings2.GetString(-922798097);
            case ConvertContext.REAL32:
                return ResourceStrings2.GetString(-922798138);
            case ConvertContext.REAL32_ARRAY:
                return ResourceStrings2.GetString(-922798135);
            case ConvertContext.REAL32_BOX:
                return ResourceStrings2.GetString(-922798170);
            case ConvertContext.REAL32_XY:
                return ResourceStrings2.GetString(-922798155);
            case ConvertContext.SBYTE:
                return ResourceStrings2.GetString(-922798203);
            case ConvertContext.SINT16:
                return ResourceStrings2.GetString(-922798199);
            case ConvertContext.SINT16_ARRAY:
                return ResourceStrings2.GetString(-922798180);
            case ConvertContext.SINT16_BOX:
                return ResourceStrings2.GetString(-922798231);
            case ConvertContext.SINT16_XY:
                return ResourceStrings2.GetString(-922798216);
            case ConvertContext.SINT32:
                return ResourceStrings2.GetString(-922798264);
            case ConvertContext.SINT32_ARRAY:
                return ResourceStrings2.GetString(-922798245);
            case ConvertContext.SINT32_BOX:
                return ResourceStrings2.GetString(-922798296);
            case ConvertContext.SINT32_XY:
                return ResourceStrings2.GetString(-922798329);
            case ConvertContext.UBYTE:
                return ResourceStrings2.GetString(-922798313);
            case ConvertContext.UBYTE_ARRAY:
                return ResourceStrings2.GetString(-922798309);
            case ConvertContext.UBYTE_BOX:
                return ResourceStrings2.GetString(-922793751);
            case ConvertContext.UBYTE_XY:
                return ResourceStrings2.GetString(-922793735);
            case ConvertContext.UINT16:
                return ResourceStrings2.GetString(-922793782);
            case ConvertContext.UINT16_ARRAY:
                return ResourceStrings2.GetString(-922793763);
            case ConvertContext.UINT16_BOX:
                return ResourceStrings2.GetString(-922793814);
            case ConvertContext.UINT16_XY:
                return ResourceStrings2.GetString(-922793799);
            case ConvertContext.UINT32:
                return ResourceStrings2.GetString(-922793847);
            case ConvertContext.UINT32_ARRAY:
                return ResourceStrings2.GetString(-922793828);
            case ConvertContext.UINT32_BOX:
                return ResourceStrings2.GetString(-922793879);
            case ConvertContext.UINT32_XY:
                return ResourceStrings2.GetString(-922793864);
        }
        throw new NotSupportedException(ResourceStrings2.GetString(-922793912) + type);
    }
}
internal sealed class EntityRecordWriter : BinaryPayloadWriter
{
    /// <summary>
    /// Writes the common header, then the pen, then the flags as an unsigned integer. The handle
    /// array follows only when the flags are non-zero, so a reader must check the flags before
    /// expecting it. A key that is not an ObjectRecord4 throws InvalidCastException at the cast.
    /// </summary>
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(key, writer);
        ObjectRecord4 record = (ObjectRecord4)key;
        new BrushWriter2().WriteTo(writer, record.GetPen());
        writer.Write(record.GetFlags());
        if (record.GetFlags() > 0u)
        {
            ArrayWriters.WriteGgoArray(writer, record.GetHandles());
        }
        return true;
    }
}
internal sealed class PairRecordWriter3 : EntityWriterBase
{
    internal override void WriteTo(BinaryWriter writer, ShallowCloneable value)
    {
        // Writes width and then height with no header; a reader must take them in that order.
        PairSize size = (PairSize)value;
        writer.Write(size.GetWidth());
        writer.Write(size.GetHeight());
    }
}
internal sealed class ExtendedDataReader2 : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 record, BinaryReader reader)
    {
        // Wraps the incoming record in an IndexState2, reads one unsigned 16-bit value into it,
        // and through the ref parameter hands the wrapper back to the caller in place of the
        // original.
        IndexState2 state = new IndexState2(record);
        // The return value of this call is discarded.
        state.GetFlags5();
        state.SetValue(reader.ReadUInt16());
        record = state;
        return true;
    }
}
internal sealed class ContextHolder8 : ColorMapModifier
{
    private readonly RecordHandlerBase2 target;

    public ContextHolder8()
    {
        // The target is created once and receives this holder. GetTarget then returns that same
        // instance every time.
        this.target = new RasterOperation2(this);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override RecordHandlerBase2 GetTarget()
    {
        return this.target;
    }
}
internal sealed class TableRecordWriter : BinaryWritableBase
{
    /// <summary>
    /// Writes the style fields in a fixed order that a reader must follow exactly. Integer fields
    /// go out as 4 bytes, floating-point ones as 4-byte floats, and a collection of extended data
    /// comes last.
    /// </summary>
    internal override void WriteTo(KindedBase value, BinaryWriter writer)
    {
        TextStyleDescriptor style = (TextStyleDescriptor)value;
        ArrayWriters2.WriteCodedValue(style.GetHandle(), writer);
        writer.Write((uint)style.GetFormatFlags());
        // Casting to short keeps only the low 16 bits, and casting to int then extends the sign.
        // For example, 70000 becomes 4464, and -1 stays -1 as 4 bytes.
        writer.Write((int)(short)style.GetFontSlant());
        writer.Write((int)(uint)style.GetOutlineColor());
        writer.Write((uint)style.GetFillColor());
        writer.Write((uint)style.GetColorValue());
        writer.Write((int)(short)style.GetFontId());
        writer.Write((float)style.GetWidthFactor());
        writer.Write((int)style.GetJustification());
        writer.Write((float)style.GetLineSpacing());
        writer.Write((float)style.GetHeightScale());
        writer.Write((float)style.GetObliqueAngle());
        writer.Write((int)style.GetTrimming());
        writer.Write(style.GetCharsetCode());
        writer.Write(style.GetBackgroundMode());
        new CollectionWriter2().WriteTo(style.GetExtendedPayload(), writer);
    }
}
