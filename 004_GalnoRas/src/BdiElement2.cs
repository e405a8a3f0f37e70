/*
 * Element for the bdi tag that keeps its text direction as a byte code outside the attribute
 * collection. FromAttributes parses a dir attribute into that code and copies every other
 * attribute; CloneNode copies the code and the same non-dir attributes. Complete writes the code
 * back as a dir attribute, or removes dir when the direction is Auto, so dir reflects the stored
 * direction only after Complete has run.
 */
using System.Diagnostics;

internal sealed class BdiElement2 : ParentElement, IFinalizable
{
    public const string TagName = "bdi";

    /// <exclude />
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte _firstDir;

    public TextDirection GetDirection()
    {
        // Code 1 reads as Ltr and code 2 as Rtl; 0 and any other stored number read as Auto, so a
        // new element starts as Auto.
        switch (_firstDir)
        {
            case 1:
                return TextDirection.Ltr;
            case 2:
                return TextDirection.Rtl;
            default:
                return TextDirection.Auto;
        }
    }

    public void SetDirection(TextDirection value)
    {
        // Stores the enum's underlying number. Only numbers 1 and 2 read back as a direction; any
        // other number reads back as Auto.
        _firstDir = (byte)value;
    }

    public override string LocalName
    {
        get { return TagName; }
    }

    public override ElementCategory GetNodeType()
    {
        return ElementCategory.Flow | ElementCategory.Phrasing;
    }

    protected internal override ElementCategory ContentCategory
    {
        get { return ElementCategory.Phrasing; }
    }

    public void Complete()
    {
        if (GetDirection() != TextDirection.Auto)
        {
            attributes.AddOrReplace((IPrintable)GetDirection());
        }
        else
        {
            if (attributes.Contains("dir"))
            {
                attributes.Remove("dir");
            }
        }
    }

    protected internal override CssNodeBase CloneNode()
    {
        BdiElement2 result = new BdiElement2();

        // The direction is copied directly because the attribute copy below skips dir; without
        // this line the clone would read as Auto.
        result._firstDir = this._firstDir;

        AttributeCollection2 source = this.GetAttributes();
        AttributeCollection2 target = result.GetAttributes();

        string[] names = new string[] { "dir" };
        AttributeCollection2.CopyExcept(source, target, names);

        return result;
    }

    internal static BdiElement2 FromAttributes(AttributeCollection2 source)
    {
        BdiElement2 return_v = new BdiElement2();

        if (source == null)
        {
            return return_v;
        }

        string dirValue = source.GetValue("dir");
        if (dirValue != null)
        {
            // A dir value that the parser rejects leaves the element at Auto instead of throwing.
            TextDirection? firstDir = TextDirection.FromString(dirValue);

            if (firstDir.HasValue)
            {
                return_v.SetDirection(firstDir.Value);
            }
        }

        AttributeCollection2.CopyExcept(source, return_v.GetAttributes(), new string[] { "dir" });

        return return_v;
    }
}
