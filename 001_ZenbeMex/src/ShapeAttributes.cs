/// <summary>
/// Holds settings for one layout entity: four LayoutEntity fields marked with LinkAttribute, fill,
/// rotation, depth, line and shadow settings, a lock flag and optional width and height. The
/// constructor sets only the lock flag. Width and height start at int.MinValue, meaning unset, and
/// every other field starts at its type default.
/// </summary>
internal sealed class ShapeAttributes
{
    [ZenbeMex.XAttr.LinkAttribute]
    private LayoutEntity primaryValue;
    [ZenbeMex.XAttr.LinkAttribute]
    private LayoutEntity secondaryValue;
    [ZenbeMex.XAttr.LinkAttribute]
    private LayoutEntity tertiaryValue;
    private CharType fill;
    private int rotation;
    [ZenbeMex.XAttr.LinkAttribute]
    private LayoutEntity textValue;
    private DocumentSettings line;
    private int depth;
    private LayoutSettings2 shadow;
    private bool locked;
    /// <summary>
    /// int.MinValue marks a size as unset. HasWidth and HasHeight test for it, so storing
    /// int.MinValue through a setter makes the size read as unset again.
    /// </summary>
    private int width = int.MinValue;
    private int height = int.MinValue;

    public ShapeAttributes(LayoutEntity entity)
    {
        // Entities for which IsTableRow is true start locked; SetLocked can change this later.
        locked = entity.IsTableRow();
    }

    internal LayoutEntity GetPrimaryValue()
    {
        return primaryValue;
    }

    internal void SetPrimaryValue(LayoutEntity value)
    {
        primaryValue = value;
    }

    internal LayoutEntity GetTertiaryValue()
    {
        return tertiaryValue;
    }

    internal void SetTertiaryValue(LayoutEntity value)
    {
        tertiaryValue = value;
    }

    internal LayoutEntity GetSecondaryValue()
    {
        return secondaryValue;
    }

    internal void SetSecondaryValue(LayoutEntity value)
    {
        secondaryValue = value;
    }

    internal CharType GetFill()
    {
        return fill;
    }

    internal void SetFill(CharType value)
    {
        fill = value;
    }

    internal int GetRotation()
    {
        return rotation;
    }

    internal void SetRotation(int value)
    {
        rotation = value;
    }

    internal int GetHeight()
    {
        return height;
    }

    internal void SetHeight(int value)
    {
        height = value;
    }

    /// <summary>
    /// True once SetHeight has stored any value other than int.MinValue.
    /// </summary>
    internal bool HasHeight()
    {
        return height != int.MinValue;
    }

    internal LayoutEntity GetTextValue()
    {
        return textValue;
    }

    internal void SetTextValue(LayoutEntity value)
    {
        textValue = value;
    }

    internal DocumentSettings GetLine()
    {
        return line;
    }

    internal void SetLine(DocumentSettings value)
    {
        line = value;
    }

    internal LayoutSettings2 GetShadow()
    {
        return shadow;
    }

    internal void SetShadow(LayoutSettings2 value)
    {
        shadow = value;
    }

    internal int GetDepth()
    {
        return depth;
    }

    internal void SetDepth(int value)
    {
        depth = value;
    }

    internal int GetWidth()
    {
        return width;
    }

    internal void SetWidth(int value)
    {
        width = value;
    }

    internal bool HasWidth()
    {
        return width != int.MinValue;
    }

    internal bool IsLocked()
    {
        return locked;
    }

    internal void SetLocked(bool value)
    {
        locked = value;
    }
}
