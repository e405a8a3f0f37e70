/*
 * Small sealed subclasses each fill one hook of a base reader, writer, renderer, filter or style
 * handler, and share no state apart from a static style lookup table. Most overrides cast their
 * general argument straight to the one type they handle, so another type throws
 * InvalidCastException. The three WriteSubclassData overrides call the base version before adding
 * their own attributes, so inherited fields come first in the output.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using System.IO;

internal sealed class RelativeSeeker : ValueSerializer3
{
    internal override void Write2(PacketHeader3 header, Stream outputStream)
    {
        // Nothing is written: the position moves by Offset() bytes from where it is, and a stream
        // that cannot seek throws NotSupportedException.
        outputStream.Seek(header.Offset(), SeekOrigin.Current);
    }
}

internal sealed class SizedRecordWriter2 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey baseObject, BinaryWriter writer)
    {
        WriteHeader(baseObject, writer);
        var obj = (ObjectHandle4)baseObject;
        writer.Write(obj.GetId());
        // Bytes kept for the part after the id; a revision of 40 reserves 28.
        int restOfCommonPartSize = obj.GetRevision() - 12;
        var currentPos = writer.BaseStream.Position;

        new RecordSerializer().WriteBinary(writer, obj.GetTarget());

        // The position is set from the saved start, not from where the body ended, so the next
        // field lands at a fixed offset whatever the body's length: a shorter body leaves a gap,
        // and a longer one is partly overwritten by later writes.
        writer.BaseStream.Seek(currentPos + restOfCommonPartSize, SeekOrigin.Begin);
        return true;
    }
}

internal sealed class DescriptorReader : EntryReaderBase
{
    internal override RecordBase7 ReadEntry(BinaryReader reader)
    {
        var obj = new ResourceSet();
        // Exactly ten bytes are read in this fixed order; each is cast to its enum without a range
        // check, and a stream that ends early throws EndOfStreamException before any object is
        // returned.
        obj.SetOwner((DescriptorFieldA)reader.ReadByte());
        obj.SetLayer((DescriptorFieldB)reader.ReadByte());
        obj.SetLineType((DescriptorFieldC)reader.ReadByte());
        obj.SetTextStyle((DescriptorFieldD)reader.ReadByte());
        obj.SetDimStyle((DescriptorFieldE)reader.ReadByte());
        obj.SetViewport((DescriptorFieldF)reader.ReadByte());
        obj.SetBlock((DescriptorFieldG)reader.ReadByte());
        obj.SetMaterial((DescriptorFieldH)reader.ReadByte());
        obj.SetPlotStyle((DescriptorFieldI)reader.ReadByte());
        obj.SetVisualStyle((DescriptorFieldJ)reader.ReadByte());

        return obj;
    }
}

internal sealed class ShortValueWriter2 : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
    {
        var valueHolder = (UShortValueHolder)shape;
        // In an unchecked context the short cast keeps the low 16 bits, so a value of 40000
        // becomes -25536.
        context.SetDrawLevel((short)valueHolder.GetValue());

        return RenderResult2.Handled();
    }
}

internal sealed class GaussianKernelProvider2 : ImageCanvasFilter
{
    protected override Complex[,] BuildKernel()
    {
        int size;
        var haloParam = Settings as Measurement2;
        if (haloParam == null)
            throw new System.ArgumentException("Invalid parameter format.");

        // Size is twice the count and so always even; with count 3 the grid is 6 wide and offsets
        // run from -3 to 2.
        size = haloParam.GetCount() * 2;
        double stdDev = haloParam.GetScale3();

        var haloRadiusX = size / 2f;
        var haloRadiusY = size / 2f;

        var normalDistrExpDivisor = -1d / (2d * stdDev * stdDev);

        var ret = new Complex[size, size];
        double summ = 0;

        for (int y = 0; y < size; y++)
        {
            double digitalYOffset = y - haloRadiusY;

            for (int x = 0; x < size; x++)
            {
                double digitalXOffset = x - haloRadiusX;

                // Each weight is exp(-(dx²+dy²)/(2σ²)) with a zero imaginary part; for σ = 1, dx =
                // 1, dy = 0 it is about 0.6065.
                ret[x, y] = new Complex(System.Math.Exp(normalDistrExpDivisor * ((digitalXOffset) * (digitalXOffset) + (digitalYOffset) * (digitalYOffset))), 0d);

                summ += ret[x, y].Real;
            }
        }

        // The sum is zero only when the size is zero or every weight underflowed; using 1 then
        // avoids dividing by zero and leaves the kernel unchanged.
        if (summ == 0)
            summ = 1;

        // Dividing by the sum makes the real parts add up to 1.
        for (int y = 0; y < size; y++)
            for (int x = 0; x < size; x++)
                ret[x, y] = ret[x, y] / summ;

        return ret;
    }
}

internal sealed class RubyAlignmentHandler : NamedValueReader2
{
    /// <summary>
    /// Filled once by the static constructor and handed to every caller of GetLookupTable as the
    /// same instance.
    /// </summary>
    private static Registry2<CodedValue> lookupTable;

    public override string Keyword()
    {
        return "DOBJ";
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.RubyAlign;
    }

    public override bool IsConstant()
    {
        return true;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Terse;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }

    static RubyAlignmentHandler()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.Add("TERSE", StyleCatalog.Primitives2.Terse);
        lookupTable.Add("AUTO", StyleCatalog.Primitives2.Auto);
        lookupTable.Add("CONTINUOUS", StyleCatalog.Primitives2.Continuous);
        lookupTable.Add("OVERLAP", StyleCatalog.Primitives2.Overlap);
        lookupTable.Add("EXTEND", StyleCatalog.Primitives2.Extend);
        lookupTable.Add("PRESERVE", StyleCatalog.Primitives2.Preserve);
        lookupTable.Add("TURN", StyleCatalog.Primitives2.Turn);
    }
}

internal sealed class BlockLinearParameterWriter : BlockParametersWriter
{
    protected override void WriteSubclassData(CadBaseObject baseObject, CadFileWriter writer)
    {
        base.WriteSubclassData(baseObject, writer);

        // The cast comes after the base data is written, so a wrong object type fails with part of
        // the record already output.
        var dmVariable = (ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockLinearParameter)baseObject;
        writer.WriteAttribute(CadEntityAttribute.Cad100, "AcDbAssocVariable");

        foreach (var linearParameter in dmVariable.BlockLinearParameterList)
        {
            writer.WriteAttribute(linearParameter.Type, linearParameter, false);
        }
    }
}

internal sealed class DynamicBlockPurgePreventerVersionWriter : CadObjectWriter2
{
    protected override string DobjectString()
    {
        return "AcDbDynamicBlockPurgePreventerVersion";
    }

    protected override void WriteSubclassData(CadBaseObject baseObject, CadFileWriter writer)
    {
        base.WriteSubclassData(baseObject, writer);

        var cadAcDbDynamicBlockPurgePreventerVersion = (ZenviNor.FileFormats.Cad.CadObjects.CadAcDbDynamicBlockPurgePreventerVersion)baseObject;
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad070, cadAcDbDynamicBlockPurgePreventerVersion.Attribute70);
    }
}

internal sealed class AssocPersSubentManagerWriter : AcDbPersSubentManagerWriter
{
    protected override string DobjectString()
    {
        return "AcDbAssocPersSubentManager";
    }

    protected override void WriteSubclassData(CadBaseObject baseObject, CadFileWriter writer)
    {
        base.WriteSubclassData(baseObject, writer);

        var acDbAssocPersSubentManager = (ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager.CadAcDbAssocPersSubentManager)baseObject;
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad290, acDbAssocPersSubentManager.Attribute290);
    }
}
