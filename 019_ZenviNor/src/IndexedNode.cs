/*
 * Points at one item of a Dimensions8 object by index. The constructor stores both values through
 * the setter overloads. GetDescriptor builds two newline-ended lines with the same resource format
 * string: the first carries the owner's own descriptor and the second the index as text.
 */
using System;
using System.Text;

/// <summary>
/// Refers to an item of a dimensions object by its index.
/// </summary>
internal sealed class IndexedNode : BooleanValueBase
{
    private Dimensions8 owner;
    private int index;

    public IndexedNode(Dimensions8 owner, int index)
    {
        this.Owner(owner);
        this.Index(index);
    }

    public Dimensions8 Owner()
    {
        return this.owner;
    }

    public void Owner(Dimensions8 value)
    {
        this.owner = value;
    }

    public int Index()
    {
        return this.index;
    }

    public void Index(int value)
    {
        this.index = value;
    }

    public override string GetDescriptor()
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923408418), this.Owner().GetDescriptor(), '\n');
        builder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923408468), this.Index().ToString(), '\n');
        return builder.ToString();
    }
}
