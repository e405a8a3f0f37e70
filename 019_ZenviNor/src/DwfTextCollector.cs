/*
 * Gathers distinct, cleaned strings from a Whip drawable tree into a caller-supplied list. Each
 * overload takes text from a different source: a text object's ASCII string, the label of a
 * polyline's mesh container, or a drawable's text source. It then removes markers, strips
 * formatting and trailing NUL characters, and adds the result only if it is non-empty and not
 * already present. A group visit recurses by calling Accept on each child with this same visitor.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.Text;
using System.Collections.Generic;

internal sealed class DwfTextCollector : WhipVisitor
{
    /// <summary>
    /// Owned by the caller and filled in place, in first-seen order.
    /// </summary>
    private List<string> texts;

    internal DwfTextCollector(List<string> texts)
    {
        this.texts = texts;
    }

    internal override void Visit(DwfWhipText whipText)
    {
        if (whipText != null)
        {
            string text = whipText.Text.AsciiString;
            text = TextHelpers2.RemoveMarkers(text);
            text = TextHelpers2.StripFormatting(text);
            text = text.TrimEnd('\0');
            // Contains is a linear, case-sensitive scan, so collecting n distinct strings costs
            // O(n²) comparisons.
            if (!string.IsNullOrEmpty(text) && !texts.Contains(text))
            {
                texts.Add(text);
            }
        }
    }

    internal override void Visit(Polyline3 polyline)
    {
        if (polyline != null)
        {
            MeshBase mesh = polyline.GetContainer() as MeshBase;
            if (mesh != null)
            {
                string text = mesh.GetLabel();
                text = TextHelpers2.RemoveMarkers(text);
                text = TextHelpers2.StripFormatting(text);
                text = text.TrimEnd('\0');
                if (!string.IsNullOrEmpty(text) && !texts.Contains(text))
                {
                    texts.Add(text);
                }
            }
        }
    }

    internal override void Visit(WhipDrawable drawable)
    {
        if (drawable != null)
        {
            WhipTextSource source = drawable.GetDrawableSource() as WhipTextSource;
            if (source != null)
            {
                string text = source.GetUnicodeText();
                text = TextHelpers2.RemoveMarkers(text);
                text = TextHelpers2.StripFormatting(text);
                text = text.TrimEnd('\0');
                if (!string.IsNullOrEmpty(text) && !texts.Contains(text))
                {
                    texts.Add(text);
                }
            }
        }
    }

    internal override void Visit(DrawableGroup group)
    {
        if (group != null)
        {
            foreach (DwfWhipDrawable item in group.GetChildren())
            {
                item.Accept(this);
            }
        }
    }
}
