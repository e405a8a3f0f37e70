/*
 * Presents a StructuredDocumentTag as an IParagraphSource and an IPropertyStore, forwarding every
 * property read, write, removal and clear to one of the tag's two property collections. The
 * isPrimary flag, true by default, picks fgut() for reads and fgty for replacement; false picks
 * fguu() and fgtz.
 */
using ZenbeMex;
using ZenbeMex.Markup;

internal sealed class StructuredTagAdapter : IParagraphSource, IPropertyStore
{
    private readonly bool isPrimary;
    private readonly StructuredDocumentTag tag;

    internal StructuredTagAdapter(StructuredDocumentTag sdtTag, bool options = true)
    {
        tag = sdtTag;
        isPrimary = options;
    }

    object IPropertyStore.GetValue(int charPos)
    {
        // Reads without a view argument use RevisionsView.Original.
        return ((IPropertyStore)this).GetValueForView(charPos, RevisionsView.Original);
    }

    object IPropertyStore.GetValueForView(int charPos, RevisionsView view)
    {
        return GetProperties().atid(charPos, view);
    }

    object IPropertyStore.GetRaw(int charPos)
    {
        // GetRaw goes through ParagraphStyleResolver with this adapter rather than reading the
        // collection directly.
        return ParagraphStyleResolver.GetPropertyValue(this, charPos);
    }

    void IPropertyStore.SetValue(int charPos, object value)
    {
        GetProperties().bvuf(charPos, value);
    }

    void IPropertyStore.RemoveValue(int index)
    {
        GetProperties().bfvw(index);
    }

    void IPropertyStore.ClearValues()
    {
        GetProperties().bfvx();
    }

    Paragraph IParagraphSource.abzf()
    {
        // Null when the tag's parent is not a Paragraph.
        return tag.ParentNode as Paragraph;
    }

    DocumentBase IParagraphSource.abzg()
    {
        return tag.Document;
    }

    FontProperties IParagraphSource.abzf(FontSlot nodeType)
    {
        return ParagraphStyleResolver.CreateFormatting(this, nodeType);
    }

    FontProperties IParagraphSource.abzh()
    {
        return GetProperties();
    }

    void IParagraphSource.abzf(FontProperties collection)
    {
        if (isPrimary)
        {
            tag.fgty(collection);
        }
        else
        {
            tag.fgtz(collection);
        }
    }

    private FontProperties GetProperties()
    {
        if (isPrimary)
        {
            return tag.fgut();
        }
        else
        {
            return tag.fguu();
        }
    }
}
