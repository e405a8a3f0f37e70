/*
 * Presents a text block's font, color and characters as a drawing source. Text and DisplayText
 * both read the characters back one by one, and the Text setter replaces them all. DrawText moves
 * the owner when the location changes and rewrites text, color and the first font size. It then
 * marks the owner modified and, for an EldeTix owner, clears its renderer.
 */
using System;
using System.Text;
using ZenviNor;

[MarkedCode]
internal sealed class TextItemAdapter : IDrawingSource
{
    /// <summary>
    /// Most members dereference this block without a null check.
    /// </summary>
    private PrimitiveBlock textBlock;

    public TextItemAdapter(PsdImage a, ItemContainer b, PrimitiveBlock c) : base(a, b) { textBlock = c; }
    /// <summary>
    /// getter FontStyle
    /// </summary>
    public override FontInfo FontStyle
    {
        // Null unless both the font list and the size list are non-empty. Only the first entry of
        // each is used.
        get { FontInfo ret = null; if (textBlock.GetFonts().Length != 0 && textBlock.GetFontSizes().Length != 0) ret = new FontInfo(textBlock.GetFonts()[0].GetName(), textBlock.GetFontSizes()[0].GetHeight()); return ret; }
    }
    /// <summary>
    /// getter Color
    /// </summary>
    public override Color Color { get { Color ret = Color.FromArgb(textBlock.GetAlpha(), textBlock.GetRed(), textBlock.GetGreen(), textBlock.GetBlue()); return ret; } }
    /// <summary>
    /// getter and setter Text
    /// </summary>
    public override string Text
    {
        get { string ret = ReadCharacters(); return ret; }
        set { WriteCharacters(value); }
    }
    /// <summary>
    /// getter DisplayText
    /// </summary>
    public override string DisplayText { get { string ret = ReadCharacters(); return ret; } }
    internal override CadSurfaceInfo SurfaceInfo { get { return null; } }

    public override void DrawText(string text, Point location, float scale, Color color)
    {
        // The owner moves only when the location differs from its top-left. Bottom and right are
        // rebuilt from the old size: an owner at (10,20) sized 100×50 moved to (30,40) gets right
        // 130 and bottom 90.
        if (!(location.Y == GetOwner().GetTop() && location.X == GetOwner().GetLeft()))
        {
            var height = GetOwner().GetHeight();
            var width = GetOwner().GetWidth();
            GetOwner().SetTop(location.Y);
            GetOwner().SetLeft(location.X);
            GetOwner().SetBottom(GetOwner().GetTop() + height);
            GetOwner().SetRight(GetOwner().GetLeft() + width);
            if (textBlock != null)
            {
                // Transform entries 4 and 5 receive the new left and top.
                textBlock.GetTransform()[4] = Convert.ToDouble(GetOwner().GetLeft());
                textBlock.GetTransform()[5] = Convert.ToDouble(GetOwner().GetTop());
            }
        }
        UpdateText(text);
        textBlock.SetRed(color.R);
        textBlock.SetGreen(color.G);
        textBlock.SetBlue(color.B);
        textBlock.SetAlpha(color.A);
        if (textBlock.GetFontSizes().Length != 0)
        {
            // The cast truncates, so a scale of 12.7 stores 12. Only the first font size changes.
            textBlock.GetFontSizes()[0].SetHeight((short)scale);
        }
        WriteCharacters(text);
        // The cast yields null for other owner types, in which case the renderer step is skipped.
        EldeTix image = GetOwner() as EldeTix;
        GetOwner().SetModified(true);
        if (image != null && image.GetRenderer() != null)
        {
            image.SetRenderer(null);
        }
    }
    /// <summary>
    /// Reads exactly GetCharacterCount entries, so that count must not exceed the character array
    /// length.
    /// </summary>
    private string ReadCharacters()
    {
        var sb = new StringBuilder();
        var count = textBlock.GetCharacterCount();
        var i = 0; for (; i < count; ++i)
        {
            sb.Append(textBlock.GetCharacters()[i].GetChar());
        }
        var ret = sb.ToString();
        return ret;
    }
    /// <summary>
    /// Makes one TextCharacter per UTF-16 code unit and replaces the whole array. An empty string
    /// gives an empty array.
    /// </summary>
    private void WriteCharacters(string a)
    {
        var len = a.Length;
        var arr = new TextCharacter[len];
        var index = 0;
        for (; index < len; index++)
        {
            var item = new TextCharacter();
            item.SetChar(a[index]);
            arr[index] = item;
        }
        textBlock.SetCharacters(arr);
    }
}
