/*
 * A BaseNode whose constructor puts ASCII byte patterns from StringTable into szw (one pattern)
 * and szv (six) and registers a ByteEncoder and a RowNode as filter children. Reset replaces the
 * ContextHolder before running the base reset. OnChildAdded adds each RowNode's osx result, or
 * each ByteEncoder's writer, to that holder and raises Depth to the largest arac value seen.
 */
using System;

internal sealed class TreeNodeWriter : BaseNode
{
    private ContextHolder buffer;

    public TreeNodeWriter(PixelBufferOptions a, BaseNode b) : base(a, b)
    {
        tak(true);
        szw = new Byte[][] { System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581607)) };
        szv = new Byte[][]
        {
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581651)),
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581657)),
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109588870)),
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109588876)),
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109588882)),
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109588888))
        };
        tah(new FilterNode[] { new ByteEncoder(a, this), new RowNode(a, this) });
    }

    public ContextHolder GetBuffer()
    {
        return buffer;
    }

    public void SetBuffer(ContextHolder a)
    {
        buffer = a;
    }

    public override void Reset()
    {
        // OnChildAdded needs a holder, either created here or given through SetBuffer, before any
        // child is added.
        buffer = new ContextHolder();
        base.Reset();
    }

    protected override void Reset(int a)
    {
        base.Reset(a);
    }

    public override void OnChildAdded(Object a)
    {
        RowNode y;
        // A RowNode also calls tah(false) on the first filter, cast to ByteEncoder, before its osx
        // result is recorded.
        if ((y = a as RowNode) != null)
        {
            ((ByteEncoder)this.arho()[0]).tah(false);
            buffer.Context().Add(y.osx());
            buffer.Depth((buffer.Depth() >= y.osx().arac()) ? buffer.Depth() : y.osx().arac());
        }
        else if (a is ByteEncoder)
        {
            ByteEncoder k = (ByteEncoder)a;
            buffer.Context().Add(k.GetWriter());
            buffer.Depth((buffer.Depth() >= k.GetWriter().arac()) ? buffer.Depth() : k.GetWriter().arac());
        }

        base.OnChildAdded(a);
    }
}
