/*
 * Locates, reads and edits signature-related nodes in a word-processing document.
 * RemoveSignatureShapes matches stored signature meta infos to image shapes by page and bounds and
 * deletes the matches, using the MatchesSignature overloads, which compare GetShapeBounds results
 * through SignatureMatching. The get and set text helpers read or replace run text in rectangle
 * shapes, TextPlainText shapes and rich or plain text content controls.
 */
using System.Linq;
using ZenbeMex;
using ZenbeMex.Layout;
using ZenbeMex.Markup;
using System.Drawing;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;
using ZenbeMex.Drawing;
using System.Collections.Generic;
using System.Text;

internal static class SignatureShapeHelper
{
    /// <summary>
    /// Returns the number of meta infos of signatureType that found a shape, so a shape matched by
    /// two meta infos is listed and counted twice.
    /// </summary>
    internal static int RemoveSignatureShapes(Document document, PreviewProcessor processor, SignatureType signatureType)
    {
        int num = 0;
        LayoutCollector layoutCollector = null;
        NodeCollection nodeCollection = null;
        List<Shape> list = new List<Shape>();

        foreach (SignatureMetaInfo signatureMetaInfo in processor.GetMetaInfos())
        {
            if (signatureMetaInfo.SignatureType == signatureType)
            {
                // The layout collector and the deep shape list are built once, and only if a meta
                // info of the requested type exists.
                layoutCollector = layoutCollector ?? new LayoutCollector(document);
                nodeCollection = nodeCollection ?? document.GetChildNodes(NodeType.Shape, isDeep: true);
                foreach (Shape shape in nodeCollection)
                {
                    // The page comes from the layout's start page index; matching uses a tolerance
                    // of 1 and stops at the first shape that matches this meta info.
                    int startPageIndex = layoutCollector.GetStartPageIndex(shape);
                    bool flag = MatchesSignature(shape, signatureMetaInfo, startPageIndex, 1);
                    if (flag)
                    {
                        list.Add(shape);
                        num = num + 1;
                        break;
                    }
                }
            }
        }

        // Removal waits until all matching is done, so the collection being enumerated is not
        // changed mid-loop and later meta infos still see every shape.
        foreach (Shape shape2 in list)
        {
            shape2.Remove();
        }

        LayoutCollector layoutCollector2 = new LayoutCollector(document);
        return num;
    }

    internal static Rectangle GetShapeBounds(Shape shape)
    {
        var num = shape.Left;
        var num2 = shape.Top;
        // The casts truncate toward zero, so Left 10.7 and Width 20.9 become X 10 and width 20.
        Rectangle rectangle = new Rectangle((int)num, (int)num2, (int)shape.Width, (int)shape.Height);
        return rectangle;
    }

    internal static string? GetShapeText(Shape shape)
    {
        string text = null;
        // Rectangle shapes return the concatenated text of all nested runs in document order, and
        // one with no runs returns an empty string; TextPlainText shapes return their TextPath
        // text; any other shape returns null.
        bool flag = shape.ShapeType == ShapeType.Rectangle;
        if (flag)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (Node node in shape.GetChildNodes(NodeType.Run, isDeep: true))
            {
                stringBuilder.Append(node.GetText());
            }

            text = stringBuilder.ToString();
        }

        bool flag2 = shape.ShapeType == ShapeType.TextPlainText;
        if (flag2)
        {
            text = shape.TextPath?.Text;
        }

        return text;
    }

    internal static void SetShapeText(Shape shape, string? text)
    {
        bool flag = shape.ShapeType == ShapeType.Rectangle;
        if (flag)
        {
            NodeCollection childNodes = shape.GetChildNodes(NodeType.Run, isDeep: true);
            if (childNodes != null)
            {
                bool flag2 = childNodes.Count > 0;
                if (flag2)
                {
                    for (int i = 0; i < childNodes.Count; i++)
                    {
                        Run run = childNodes[i] as Run;
                        if (run == null)
                        {
                            continue;
                        }

                        // The whole text goes into the first run and the rest are emptied, so
                        // GetShapeText reads back exactly text; a rectangle without runs is left
                        // unchanged.
                        run.Text = i == 0 ? text : string.Empty;
                    }
                }
            }
        }

        bool flag5 = shape.ShapeType == ShapeType.TextPlainText && shape.TextPath != null;
        if (flag5)
        {
            shape.TextPath.Text = text;
        }
    }

    internal static string? GetSdtText(StructuredDocumentTag tag)
    {
        string? text = null;
        // Only rich-text and plain-text controls are read; every other type returns null.
        bool flag = tag.SdtType == SdtType.RichText || tag.SdtType == SdtType.PlainText;
        if (flag)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (Node node in tag.GetChildNodes(NodeType.Run, isDeep: true))
            {
                stringBuilder.Append(node.GetText());
            }

            text = stringBuilder.ToString();
        }

        return text;
    }

    internal static void SetSdtText(StructuredDocumentTag tag, string? text)
    {
        bool flag = tag.SdtType == SdtType.RichText || tag.SdtType == SdtType.PlainText;
        if (flag)
        {
            NodeCollection childNodes = tag.GetChildNodes(NodeType.Run, isDeep: true);
            for (int i = 0; i < childNodes.Count; i++)
            {
                Run run = childNodes[i] as Run;
                if (run == null)
                {
                    continue;
                }

                // As in SetShapeText, the first run takes all of text and later runs are cleared;
                // other control types are left untouched.
                run.Text = i == 0 ? text : string.Empty;
            }
        }
    }

    internal static bool MatchesSignature(Shape shape, SignatureMetaInfo metaInfo, int pageNumber, int tolerance)
    {
        // A shape matches only on the meta info's page and only if it carries image bytes, and
        // only then are its bounds compared.
        bool flag = metaInfo.PageNumber == pageNumber;
        if (flag)
        {
            flag = !(shape.ImageData?.ImageBytes == null);
        }

        bool flag2 = flag;
        if (flag2)
        {
            Rectangle rectangle = GetShapeBounds(shape);
            flag2 = SignatureMatching.MatchMetaInfoBounds(metaInfo, rectangle, tolerance);
        }

        return flag2;
    }

    private static bool MatchesSignature(Shape shape, BaseSignature signature, int pageNumber, int tolerance)
    {
        // Shapes inside a header or footer skip the page check. If their exact bounds fail, they
        // can still match through IsMostlyMatching, a fallback that body shapes do not get.
        bool flag = shape.GetAncestor(NodeType.HeaderFooter) != null;
        bool flag2 = signature.PageNumber == pageNumber || flag;
        if (flag2)
        {
            flag2 = !(shape.ImageData?.ImageBytes == null);
        }

        bool flag3 = flag2;
        if (flag3)
        {
            Rectangle rectangle = GetShapeBounds(shape);
            flag3 = SignatureMatching.MatchSignatureBounds(signature, rectangle, tolerance);
            bool flag4 = !flag3 && flag;
            if (flag4)
            {
                flag3 = SignatureMatching.IsMostlyMatching(signature, rectangle, tolerance);
            }
        }

        return flag3;
    }
}
