/*
 * Tree node wrapping arbitrary content, with its text built recursively. A node holding a glyph
 * entry yields its children's captions followed by its own caption, while other nodes join the
 * text of their child Nodes. GetName, GetIndex, GetLevel and GetParent return fixed values.
 */
using System.Collections;
using System.Text;

internal sealed class TextNode : ContainerNode
{
    public object content;
    private int weight;
    public IList children;

    public TextNode(object content)
    {
        this.content = content;
    }

    public override int GetName()
    {
        return 0;
    }

    public override string GetLabel()
    {
        return ToString();
    }

    public override int GetIndex()
    {
        return 0;
    }

    public override void SetWeight(int value)
    {
        weight = value;
    }

    public override int GetLevel()
    {
        return 0;
    }

    public override void SetLevel(int value)
    {
        weight = value;
    }

    public override ITreeNode GetParent()
    {
        return null;
    }

    public override string ToString()
    {
        // A glyph entry whose left edge is Defaults3.NoValue shows ResourceLabels.PrimaryLabel
        // instead of its caption.
        if (content is IGlyphEntry glyph)
        {
            if (glyph.GetLeftEdge() == Defaults3.NoValue)
            {
                return ResourceLabels.PrimaryLabel;
            }

            return glyph.GetCaption();
        }

        return content.ToString();
    }

    /// <summary>
    /// Every item in children must be an IGlyphEntry or the cast throws. The node's own text is
    /// appended last unless it equals the PrimaryLabel placeholder.
    /// </summary>
    public string CollectText()
    {
        StringBuilder builder = new StringBuilder();
        if (children != null)
        {
            for (int i = 0; i < children.Count; i++)
            {
                IGlyphEntry glyph = (IGlyphEntry)children[i];
                builder.Append(glyph.GetCaption());
            }
        }

        string text = ToString();
        if (text != ResourceLabels.PrimaryLabel)
        {
            builder.Append(text);
        }

        return builder.ToString();
    }

    public string BuildText()
    {
        StringBuilder builder = new StringBuilder();
        AppendTo(builder);
        return builder.ToString();
    }

    public void AppendTo(StringBuilder builder)
    {
        if (content is IGlyphEntry)
        {
            builder.Append(CollectText());
            return;
        }

        // Each Nodes entry is cast to TextNode, so every child must be one; a glyph node never
        // descends into Nodes.
        for (int i = 0; Nodes != null && i < Nodes.Count; i++)
        {
            ((TextNode)Nodes[i]).AppendTo(builder);
        }
    }
}
