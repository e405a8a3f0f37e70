/// <summary>
/// Fills cjth with one ChildItem per entry of cjtf.bffo(). Each entry is passed as a Bundle, along
/// with cjtf, cjtg and the glyph source given at construction. An entry whose GetMode() is not 2,
/// or a mode-2 entry that is not a Bundle, stops the build with an exception.
/// </summary>
internal sealed class ItemListBuilder : DirtyMarkingFilter
{
    private IGlyphSource glyphSource;
    internal ItemListBuilder(BuildContext context, IParseHandle handle, IGlyphSource source)
        : base(context, handle)
    {
        glyphSource = source;
    }
    protected override void __ndeb5c9479187ebe07eaa5c47()
    {
        // The array is sized before the loop, so an exception partway through leaves the later
        // slots null.
        cjth = new Binding[cjtf.bffo().Count];
        for (int i = 0; i < cjtf.bffo().Count; i++)
        {
            if (cjtf.bffo()[i].GetMode() == 2)
            {
                Bundle bundle = (object)cjtf.bffo()[i] as Bundle;
                if (bundle == null)
                {
                    throw new ArgumentError(string.Format(StringDecoder.DecodeString(312504432), cjtf.bffl()));
                }
                cjth[i] = new ChildItem(bundle, cjtf, cjtg, glyphSource);
            }
            else
            {
                throw new ComponentTypeException(string.Format(StringDecoder.DecodeString(312504356), cjtf.bffl(), cjtf.bffo()[i].GetMode()));
            }
        }
    }
}
