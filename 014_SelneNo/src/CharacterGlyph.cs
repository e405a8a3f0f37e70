internal sealed class CharacterGlyph : GlyphRunBounds
{
    public CharacterGlyph(TextFont font, float size, float height, char character)
        : base(character.ToString(), character)
    {
        CharacterRangeInfo info = font.GetFont().GetCharacterMap().GetCharacterInfo(character);
        // Width and the left offset are scaled by size. The box runs from top 0 to
        // bottom height, and right equals left plus width.
        SetWidth(font.GetFont().Scale(info.GetHighBound(), size));
        SetLeft(font.GetFont().Scale(info.GetCategory(), size));
        SetTop(0f);
        SetRight(GetLeft() + GetWidth());
        SetBottom(height);
    }
}
