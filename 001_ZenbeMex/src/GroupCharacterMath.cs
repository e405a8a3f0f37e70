internal sealed class GroupCharacterMath : MathNode
{
    public GroupCharacterMath()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override ZenbeMex.Math.MathObjectType GetMathObjectType()
    {
        return ZenbeMex.Math.MathObjectType.GroupCharacter;
    }

    /// <summary>
    /// Stored in the node's attribute table; each setter's third argument marks whether the value
    /// differs from its default.
    /// </summary>
    internal char GroupCharacter()
    {
        return (char)this.GetAttribute(15280);
    }

    internal void GroupCharacter(char value)
    {
        // U+23DF is the default group character, so setting it counts as a default value.
        this.SetAttribute(15280, (object)value, value != '\u23DF');
    }

    internal VerticalAlignment2 Position()
    {
        return (VerticalAlignment2)this.GetAttribute(15290);
    }

    internal void Position(VerticalAlignment2 value)
    {
        // Bottom is the default position.
        this.SetAttribute(15290, (object)value, value != VerticalAlignment2.Bottom);
    }

    internal DocumentViewType Style()
    {
        return (DocumentViewType)this.GetAttribute(15300);
    }

    internal void Style(DocumentViewType value)
    {
        this.SetAttribute(15300, (object)value, value != default(DocumentViewType));
    }
}
