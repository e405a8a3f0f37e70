/*
 * Tree node wrapping a content object, whose text form depends on that content. For an IRegion the
 * text is its name, or StringTable2.FirstKey when its tag equals LayoutConstants.Unset. For
 * anything else it is Content.ToString(), and GetKey returns the same text. BuildText joins the
 * names of the IRegion items in Children and then adds the node's own text unless it equals
 * FirstKey. GetFullText goes through AppendTo, which uses BuildText when the content is an
 * IRegion.
 */
using System.Collections;
using System.Text;

internal sealed class TextNode : NodeBase3
{
    public object Content;

    private int storedValue;

    public IList Children;

    public TextNode(object parent)
    {
        // Content must not be null, because ToString calls Content.ToString() whenever it is not
        // an IRegion.
        Content = parent;
    }

    public override int GetRank()
    {
        return 0;
    }

    public override string GetKey()
    {
        return ToString();
    }

    public override int GetStride()
    {
        return 0;
    }

    public override void SetStride(int value)
    {
        storedValue = value;
    }

    public override int GetOffset()
    {
        return 0;
    }

    public override void SetOffset(int value)
    {
        storedValue = value;
    }

    public override IVariantArray Reverse()
    {
        return null;
    }

    public override string ToString()
    {
        if (Content is IRegion)
        {
            IRegion region = (IRegion)Content;
            if (region.GetTag() == LayoutConstants.Unset)
            {
                return StringTable2.FirstKey;
            }

            return region.GetName();
        }

        return Content.ToString();
    }

    public string BuildText()
    {
        StringBuilder stringBuilder = new StringBuilder();
        if (Children != null)
        {
            // Every item in Children must be an IRegion, or the cast throws.
            for (int i = 0; i < Children.Count; i++)
            {
                IRegion region = (IRegion)Children[i];
                stringBuilder.Append(region.GetName());
            }
        }

        string text = ToString();
        // FirstKey stands for an unset region, so it is left out of the text.
        if (text != StringTable2.FirstKey)
        {
            stringBuilder.Append(text);
        }

        return stringBuilder.ToString();
    }

    public string GetFullText()
    {
        StringBuilder stringBuilder = new StringBuilder();
        AppendTo(stringBuilder);
        return stringBuilder.ToString();
    }

    public void AppendTo(StringBuilder sb)
    {
        if (Content is IRegion)
        {
            sb.Append(BuildText());
            return;
        }

        for (int i = 0; nodes != null && i < nodes.Count; i++)
        {
            ((TextNode)nodes[i]).AppendTo(sb);
        }
    }
}
