/*
 * Base node that requires CodecOptions carrying data and turns any failure in Scan into a
 * StreamException naming the concrete type.
 */
using System;

internal abstract class ExceptionWrappingBase : BytePatternNode
{
    private CodecOptions options;

    protected ExceptionWrappingBase(CodecOptions a, ExceptionWrappingBase b)
        : base(b, a.GetData())
    {
        this.options = a;
        // This check runs after the base constructor has already received the null data.
        if (a.GetData() == null)
        {
            throw new StreamException(string.Format(StringTable.GetString(1522878686), (object)this.GetType().Name));
        }
    }

    public CodecOptions GetOwner2()
    {
        return this.options;
    }

    public override void Scan(int a, out int b)
    {
        try
        {
            base.Scan(a, out b);
        }
        catch (Exception ex)
        {
            // Keeps the original exception as inner exception; the message gets the type name
            // followed by the resolver's name.
            throw new StreamException(string.Format(StringTable.GetString(1522878596), (object)(this.GetType().Name + new EmptyNameResolver().ResolveName(this))), ex);
        }
    }
}
