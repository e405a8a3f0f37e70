/*
 * Models a bdi element whose text direction is held in a private byte rather than read from its
 * attribute collection. FromAttributes parses a "dir" value into that byte and copies the
 * attributes over. AddChild writes the byte back into the attributes, or drops "dir" when the
 * direction is Auto. Clone copies the byte directly.
 */
using System.Diagnostics;

internal sealed class BdiElement : ElementNode4
{
    public const string TagName = "bdi";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte _direction;

    /// <summary>
    /// Only 1 and 2 name a direction; 0, the field's default, and any other byte read back as Auto,
    /// so a new element starts as Auto.
    /// </summary>
    public TextDirection2 GetDirection()
    {
        switch (_direction)
        {
            case 1:
                return TextDirection2.LeftToRight;
            case 2:
                return TextDirection2.RightToLeft;
            default:
                return TextDirection2.Auto;
        }
    }

    public void SetDirection(TextDirection2 direction)
    {
        _direction = (byte)direction;
    }

    public override string GetName2()
    {
        return TagName;
    }

    public override ContentCategories CreateWriter()
    {
        return ContentCategories.Flow | ContentCategories.Phrasing;
    }

    protected internal override ContentCategories GetContentCategory()
    {
        return ContentCategories.Phrasing;
    }

    protected internal override void AddChild(IStringAttributes attributes)
    {
        // A non-Auto direction is written into the attributes, while Auto removes any existing
        // "dir" entry instead of writing one.
        if (GetDirection() != TextDirection2.Auto)
        {
            Attributes.Set((IEquatableCssValue)GetDirection());
            return;
        }

        if (Attributes.Contains("dir"))
            Attributes.Remove("dir");
    }

    public override DocumentNode Clone()
    {
        BdiElement clone = new BdiElement();
        clone._direction = _direction;
        NamedItemCollection2.CopyTo(GetContext(), clone.GetContext(), new string[] { "dir" });
        return clone;
    }

    internal static BdiElement FromAttributes(NamedItemCollection2 attributes)
    {
        BdiElement element = new BdiElement();
        if (attributes == null)
            return element;

        string directionValue = attributes.GetValue("dir");
        // A missing value, or one that Parse rejects with null, leaves the element at Auto.
        if (directionValue != null)
        {
            TextDirection2? direction = TextDirection2.Parse(directionValue);
            if (direction.HasValue)
                element.SetDirection(direction.Value);
        }

        NamedItemCollection2.CopyTo(attributes, element.GetContext(), new string[] { "dir" });
        return element;
    }
}
