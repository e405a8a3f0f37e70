/// <summary>
/// Leaf layout node holding one string that never changes after construction, with a fixed
/// ElementKind and a Weight of 1. CreateCopy builds a new FieldElement with the same text and
/// passes it to exxo.
/// </summary>
internal sealed class FieldElement : LayoutNode11
{
    private readonly string text;

    internal FieldElement(string text)
    {
        this.text = text;
    }

    internal override LayoutNode11 CreateCopy()
    {
        LayoutNode11 copy = (LayoutNode11)new FieldElement(this.Text);
        this.exxo(copy);
        return copy;
    }

    internal override int ElementKind
    {
        get
        {
            return 9754;
        }
    }

    internal override int Weight
    {
        get
        {
            return 1;
        }
    }

    internal override string Text
    {
        get
        {
            return this.text;
        }
    }

    internal override int Direction
    {
        get
        {
            // Only the first character is checked. If it is a Unicode bidirectional mark or an
            // embedding or override control (U+061C, U+200E, U+200F, U+202A to U+202E), Direction
            // is 0. Otherwise fasd().dsas().ejkp decides from the whole text. An empty text throws
            // at this index.
            switch (this.text[0])
            {
                case '\u061C':
                case '\u200E':
                case '\u200F':
                case '\u202A':
                case '\u202B':
                case '\u202C':
                case '\u202D':
                case '\u202E':
                    return 0;
                default:
                    return this.fasd().dsas().ejkp(this.text);
            }
        }
    }
}
