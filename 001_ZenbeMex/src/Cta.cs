/// <summary>
/// Adapts a structured document tag to the hP and iP interfaces by forwarding property reads,
/// removals and clears to the object returned by the tag's ya(). Writes cast that object to qY
/// before setting a value, and a read with no view uses RevisionsView.Original. The parent
/// paragraph and document come straight from the tag, two members delegate to Cka helpers passing
/// this adapter, and iP1RIe has an empty body.
/// </summary>
internal sealed class Cta : iP, hP
{
    private readonly ZenbeMex.Markup.StructuredDocumentTag tag;

    internal Cta(ZenbeMex.Markup.StructuredDocumentTag tag)
    {
        this.tag = tag;
    }

    object hP.hP1RIa(int key)
    {
        return ((hP)this).hP1RIc(key, ZenbeMex.RevisionsView.Original);
    }

    object hP.hP1RIc(int key, ZenbeMex.RevisionsView view)
    {
        return this.tag.ya().d(key, view);
    }

    object hP.hP1RIb(int key)
    {
        return Cka.i(this, key);
    }

    void hP.hP1RId(int key, object value)
    {
        qY formatting = (qY)this.tag.ya();
        formatting.h(key, value);
    }

    void hP.hP1RIe(int key)
    {
        this.tag.ya().Df1RIo(key);
    }

    void hP.hP1RIf()
    {
        this.tag.ya().Df1RIg();
    }

    ZenbeMex.Paragraph iP.iP1RIa()
    {
        return this.tag.ParentNode as ZenbeMex.Paragraph;
    }

    ZenbeMex.DocumentBase iP.iP1RIb()
    {
        return this.tag.Document;
    }

    jbb iP.iP1RIc(kbb options)
    {
        return Cka.b(this, options);
    }

    jbb iP.iP1RId()
    {
        return this.tag.ya();
    }

    void iP.iP1RIe(jbb formatting)
    {
    }
}
