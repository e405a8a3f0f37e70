/*
 * Finds and removes text signature shapes in a word-processing document. ApplyTextSignature
 * unwraps the handler's document and passes it to ApplyToDocument, returning that count.
 * ApplyTextSignatures collects the document's shape nodes once and gets each shape's start page
 * from a LayoutCollector. It then tests the shapes against one TextSignatureMetaInfo by page,
 * exact text and bounds within a tolerance of 1. Both IsMatch overloads check in that order, and
 * the TextSignature overload also accepts a header or footer shape on text alone.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

internal sealed partial class TextSignatureHandler2 : TypeCache<TextSignatureHandler2>, ISignatureHandler3
{
    public int ApplyTextSignature(SignatureDocumentHandler2 appearance, TextSignature signature)
    {
        int num = 0;
        // A document that does not unwrap to Document gives 0.
        if (appearance.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() is Document document)
        {
            num += ApplyToDocument(document, signature, (SignatureOperation2)appearance);
        }
        return num;
    }
    /// <summary>
    /// The first shape that matches the given text meta info is removed and counted, so the result
    /// is 0 or 1; the caller runs this once per text meta info.
    /// </summary>
    public int ApplyTextSignatures(WordsSignatureContext context, TextSignatureMetaInfo signature)
    {
        int num = 0;
        if (context.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() is Document document)
        {
            LayoutCollector layoutCollector = new LayoutCollector(document);
            document.GetChildNodes(NodeType.StructuredDocumentTag, isDeep: true);
            NodeCollection childNodes = document.GetChildNodes(NodeType.Shape, isDeep: true);
            // The shape scan runs once for each meta info of text type. With no text-type meta
            // info, or no matching shape, nothing is removed.
            foreach (SignatureMetaInfo signature2 in context.GetMetaInfos())
            {
                if (signature2.SignatureType != SignatureType.Text)
                {
                    continue;
                }
                foreach (Shape item in childNodes)
                {
                    int startPageIndex = layoutCollector.GetStartPageIndex(item);
                    string textByShape = SignatureShapeHelper.GetShapeText(item);
                    if (IsMatch(item, textByShape, signature, startPageIndex, 1))
                    {
                        item.Remove();
                        ++num;
                        return num;
                    }
                }
            }
        }
        return num;
    }
    private bool IsMatch(Shape shape, string text, TextSignature signature, int pageIndex, int tolerance)
    {
        // Page, text and bounds are checked in that order, so shape bounds are computed only after
        // page and text agree.
        bool flag = signature.PageNumber == pageIndex;
        if (flag)
        {
            flag = SignatureMatching.MatchText(text, signature.GetFontName(), TextMatchType.Exact);
        }
        if (flag)
        {
            System.Drawing.Rectangle bounds = SignatureShapeHelper.GetShapeBounds(shape);
            flag = SignatureMatching.MatchSignatureBounds(signature, bounds, tolerance);
        }
        if (!flag)
        {
            // A shape inside a header or footer matches on text alone, even when its page or
            // bounds differ.
            bool inHeaderFooter = shape.GetAncestor(NodeType.HeaderFooter) != null;
            bool flag2 = SignatureMatching.MatchText(text, signature.GetFontName(), TextMatchType.Exact);
            if (inHeaderFooter && flag2)
            {
                flag = true;
            }
        }

        return flag;
    }
    /// <summary>
    /// Checks in the same page, text and bounds order, comparing against the meta info's Text and
    /// bounds, with no header or footer fallback.
    /// </summary>
    private bool IsMatch(Shape shape, string text, TextSignatureMetaInfo signature, int pageIndex, int tolerance)
    {
        bool result = signature.PageNumber == pageIndex;
        if (result)
        {
            result = SignatureMatching.MatchText(text, signature.Text, TextMatchType.Exact);
        }
        if (result)
        {
            System.Drawing.Rectangle bounds = SignatureShapeHelper.GetShapeBounds(shape);
            result = SignatureMatching.MatchMetaInfoBounds(signature, bounds, tolerance);
        }
        return result;
    }
}
