/*
 * Base for filter nodes built from a PixelBufferOptions: the constructor passes its data and the
 * parent to FilterNode and rejects null data, and Process rethrows any base failure as
 * ImageFormatException4, keeping the original as the inner exception.
 */
using System;

internal abstract class BaseNode : FilterNode
{
    private PixelBufferOptions context;

    protected BaseNode(PixelBufferOptions context, BaseNode parent) : base(parent, context.GetData())
    {
        this.context = context;
        // This check runs only after the base constructor, which has already been given the null
        // data.
        if (context.GetData() == null)
        {
            throw new ImageFormatException4(string.Format(StringTable.DecodeString(2109581644), GetType().Name));
        }
    }

    public PixelBufferOptions GetContext()
    {
        return context;
    }

    public override void Process(int index, out int result)
    {
        try
        {
            base.Process(index, out result);
        }
        catch (Exception ex)
        {
            throw new ImageFormatException4(
                string.Format(StringTable.DecodeString(2109581494), string.Concat(GetType().Name, new EmptyNameProvider().GetName(this))),
                ex);
        }
    }
}
