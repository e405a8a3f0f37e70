using System;
using ZenbeMex;
using ZenbeMex.Markup;

/// <summary>
/// HTML.Adapter
/// </summary>
internal static partial class SdtConverter
{
    /// <summary>
    /// Converts an instance of a Structured Document Tag (SDT) node to it's corresponding HTML representation.
    /// </summary>
    /// <param name="inputSdt">An instance of OOXML source Structure Document Tag node.</param>
    /// <param name="basementElement">A reference to the parent element in HTML to create this element under.</param>
    /// <param name="outputStylesheet">A reference to the stylesheet to update with defined in OOXML styles.</param>
    /// <returns>Converted HTML representation of an SDT node if conversion is not possible returns null.</returns>
    internal static ZenbeMex.Node ConvertSdt(ZenbeMex.Markup.StructuredDocumentTag inputSdt, ElementNode4 basementElement, StyleSheet outputStylesheet)
    {
        // All three arguments are required. Each null raises ArgumentNullException before any
        // conversion starts.
        if (inputSdt == null)
        {
            throw new ArgumentNullException("inputSdt", "Internal error - Input element cannot be NULL");
        }

        if (basementElement == null)
        {
            throw new ArgumentNullException("basementElement", "Internal error - Destination HTML element is NULL");
        }

        if (outputStylesheet == null)
        {
            throw new ArgumentNullException("outputStylesheet", "Internal error - Destination stylesheet is NULL");
        }

        // Equation, Group, Picture and any unlisted type fall through to the generic converter.
        // Each typed converter checks the SDT type again.
        switch (inputSdt.SdtType)
        {
            case ZenbeMex.Markup.SdtType.DocPartObj:
                return ConvertToc(inputSdt, basementElement, outputStylesheet);
            case ZenbeMex.Markup.SdtType.Checkbox:
                return ConvertCheckBox(inputSdt, basementElement, outputStylesheet);
            case ZenbeMex.Markup.SdtType.DropDownList:
            case ZenbeMex.Markup.SdtType.ComboBox:
                return ConvertComboBox(inputSdt, basementElement, outputStylesheet);
            case ZenbeMex.Markup.SdtType.Date:
                return ConvertDate(inputSdt, basementElement, outputStylesheet);
            case ZenbeMex.Markup.SdtType.RichText:
            case ZenbeMex.Markup.SdtType.PlainText:
                return ConvertRawText(inputSdt, basementElement, outputStylesheet);
            case ZenbeMex.Markup.SdtType.Citation:
                return ConvertCitation(inputSdt, basementElement, outputStylesheet);
            case ZenbeMex.Markup.SdtType.Bibliography:
                return ConvertCitationBibliography(inputSdt, basementElement, outputStylesheet);
            case ZenbeMex.Markup.SdtType.BuildingBlockGallery:
                return ConvertBuildingBlockGallery(inputSdt, basementElement, outputStylesheet);
            case ZenbeMex.Markup.SdtType.Equation:
            case ZenbeMex.Markup.SdtType.Group:
            case ZenbeMex.Markup.SdtType.Picture:
            default:
                return ConvertGenericSdt(inputSdt, basementElement, outputStylesheet);
        }
    }

    private static void ConvertSdtStyle(ZenbeMex.Markup.StructuredDocumentTag inputSdt, CssDeclarationBlock style)
    {
    }
    #region IToc

    /// <summary>
    /// Convert a Table Of Contents SDT element to its HTML representation.
    /// </summary>
    /// <param name="inputToc">An SDT element based on TOC field plain text that being copied as a plain text into HTML representation and 
    /// another SDT element based on PAGEREF field copied as a hyperlink representation in HTML.</param>
    /// <param name="basementElement">A reference to the parent element in HTML to create this element under.</param>
    /// <param name="outputStylesheet">A reference to the stylesheet to update with defined in OOXML styles.</param>
    /// <returns> A reference of the next node sibling of the inputSdt node. </returns>
    private static ZenbeMex.Node ConvertToc(ZenbeMex.Markup.StructuredDocumentTag inputToc, ElementNode4 basementElement, StyleSheet outputStylesheet)
    {
        // Repeats the dispatcher's check so that a direct call with the wrong type fails with
        // ArgumentException.
        if (inputToc.SdtType != ZenbeMex.Markup.SdtType.DocPartObj)
        {
            throw new ArgumentException(string.Format("Input SDT is not a {0}", ZenbeMex.Markup.SdtType.DocPartObj), "inputToc");
        }

        // Retrieve all nodes belong to SDT node
        var tocContent = inputToc.GetChildNodes(ZenbeMex.NodeType.Any, false);
        // Inline content is converted node by node and block content as a collection. Any other
        // level throws NotSupportedException.
        switch (inputToc.Level)
        {
            case MarkupLevel.Inline:
                ConversionHelpers.ConvertFromNode(tocContent, null, basementElement, null, outputStylesheet, false);
                break;
            case MarkupLevel.Block:
                ConversionHelpers.ConvertCollection(tocContent, basementElement, outputStylesheet, false);
                break;
            default:
                throw new NotSupportedException(string.Format("Internal error - Cannot process an inner content of SDT node of a '{0}' type, which has a '{1}' level", inputToc.SdtType.ToString(), inputToc.Level.ToString()));
        }

        // The caller resumes after the whole SDT. This is null when the SDT is the last child.
        return inputToc.NextSibling;
    }

    /// <summary>
    /// Creates an HTML input element that holds the text of an SDT node.
    /// </summary>
    /// <param name="inputSdt">An instance of SDT node.</param>
    /// <param name="sdtContent">The text to put into the element.</param>
    /// <returns></returns>
    private static DocumentNode SdtRunNode(StructuredDocumentTag inputSdt, string sdtContent)
    {
        // Angle brackets are always escaped, and quotes only for placeholder text. For example,
        // "a<b" becomes "a&lt;b".
        string tempTextContent = sdtContent.Replace("<", "&lt;")
            .Replace(">", "&gt;");

        if (inputSdt.IsShowingPlaceholderText)
        {
            tempTextContent = tempTextContent.Replace("\"", "&quot;")
               .Replace("'", "&apos;");
        }

        // ParentNode is dereferenced, so the SDT must be attached. An SDT inside a shape always
        // becomes a textarea, even when it is single-line.
        var testBlock = inputSdt.ParentNode.NodeType == NodeType.Shape;

        if (inputSdt.Multiline || testBlock)
        {
            var tempSdt = new TextAreaElement2();
            if (!inputSdt.Multiline)
            {
                // A single-line SDT forced into a textarea gets rows="1" so it still shows one
                // line.
                tempSdt.GetContext().Add(new NameValuePair("rows", "1"));
            }

            if (inputSdt.IsShowingPlaceholderText)
            {
                tempSdt.SetPlaceholder(tempTextContent);
            }
            else
            {
                tempSdt.SetText(tempTextContent);
            }

            return tempSdt;
        }
        else
        {
            var tempSdt = new InputElement2(InputElement2.InputType.Text);
            if (inputSdt.IsShowingPlaceholderText)
            {
                tempSdt.SetPlaceholder(tempTextContent);
            }
            else
            {
                tempSdt.SetValue(tempTextContent);
            }

            // maxlength is set only above 20 characters and uses the unescaped length. For
            // example, 25 characters containing "<" give maxlength 25, though the escaped text is
            // longer.
            if (sdtContent.Length > 20)
            {
                tempSdt.SetMaxLength((ushort)sdtContent.Length);
            }

            return tempSdt;
        }
    }

    #endregion

    #region ICitation

    /// <summary>
    /// Convert a Citation SDT element to its HTML representation.
    /// </summary>
    /// <param name="inputCitation">An SDT element based on CITATION field that being copied as hyperlink representation in HTML.</param>
    /// <param name="basementElement">A reference to the parent element in HTML to create this element under.</param>
    /// <param name="outputStylesheet">A reference to the stylesheet to update with defined in OOXML styles.</param>
    /// <returns> A reference of the next node sibling of the inputSdt node. </returns>
    private static ZenbeMex.Node ConvertCitation(ZenbeMex.Markup.StructuredDocumentTag inputCitation, ElementNode4 basementElement, StyleSheet outputStylesheet)
    {
        // Same guard and the same level handling as the TOC converter.
        if (inputCitation.SdtType != ZenbeMex.Markup.SdtType.Citation)
        {
            throw new ArgumentException(string.Format("Input SDT is not a {0}", ZenbeMex.Markup.SdtType.Citation), "inputCitation");
        }

        // Retrieve all nodes belong to SDT node
        var tocContent = inputCitation.GetChildNodes(ZenbeMex.NodeType.Any, false);
        switch (inputCitation.Level)
        {
            case MarkupLevel.Inline:
                ConversionHelpers.ConvertFromNode(tocContent, null, basementElement, null, outputStylesheet, false);
                break;
            case MarkupLevel.Block:
                ConversionHelpers.ConvertCollection(tocContent, basementElement, outputStylesheet, false);
                break;
            default:
                throw new NotSupportedException(string.Format("Internal error - Cannot process an inner content of SDT node of a '{0}' type, which has a '{1}' level", inputCitation.SdtType.ToString(), inputCitation.Level.ToString()));
        }

        return inputCitation.NextSibling;
    }

    /// <summary>
    /// Convert a Bibliography SDT element to its HTML representation.
    /// </summary>
    /// <param name="inputCitation">An SDT element of the bibliography type.</param>
    /// <param name="basementElement">A reference to the parent element in HTML to create this element under.</param>
    /// <param name="outputStylesheet">A reference to the stylesheet to update with defined in OOXML styles.</param>
    /// <returns> A reference of the next node sibling of the inputSdt node. </returns>
    private static ZenbeMex.Node ConvertCitationBibliography(ZenbeMex.Markup.StructuredDocumentTag inputCitation, ElementNode4 basementElement, StyleSheet outputStylesheet)
    {
        // Same guard and the same level handling as the TOC converter.
        if (inputCitation.SdtType != ZenbeMex.Markup.SdtType.Bibliography)
        {
            throw new ArgumentException(string.Format("Input SDT is not a {0}", ZenbeMex.Markup.SdtType.Bibliography), "inputCitation");
        }

        var bibliographyContent = inputCitation.GetChildNodes(ZenbeMex.NodeType.Any, false);
        switch (inputCitation.Level)
        {
            case MarkupLevel.Inline:
                ConversionHelpers.ConvertFromNode(bibliographyContent, null, basementElement, null, outputStylesheet, false);
                break;
            case MarkupLevel.Block:
                ConversionHelpers.ConvertCollection(bibliographyContent, basementElement, outputStylesheet, false);
                break;
            default:
                throw new NotSupportedException(string.Format("Internal error - Cannot process an inner content of SDT node of a '{0}' type, which has a '{1}' level", inputCitation.SdtType.ToString(), inputCitation.Level.ToString()));
        }

        return inputCitation.NextSibling;
    }
    #endregion

    /// <summary>
    /// Convert a Building Block Gallery SDT element to its HTML representation.
    /// </summary>
    /// <param name="inputBuildingBlockGallery">An SDT element of the building block gallery type.</param>
    /// <param name="basementElement">A reference to the parent element in HTML to create this element under.</param>
    /// <param name="outputStylesheet">A reference to the stylesheet to update with defined in OOXML styles.</param>
    /// <returns> A reference of the next node sibling of the inputSdt node. </returns>
    private static ZenbeMex.Node ConvertBuildingBlockGallery(ZenbeMex.Markup.StructuredDocumentTag inputBuildingBlockGallery, ElementNode4 basementElement, StyleSheet outputStylesheet)
    {
        // Same guard and the same level handling as the TOC converter.
        if (inputBuildingBlockGallery.SdtType != ZenbeMex.Markup.SdtType.BuildingBlockGallery)
        {
            throw new ArgumentException(string.Format("Input SDT is not a {0}", ZenbeMex.Markup.SdtType.BuildingBlockGallery), "inputBuildingBlockGallery");
        }

        var galleryContent = inputBuildingBlockGallery.GetChildNodes(ZenbeMex.NodeType.Any, false);
        switch (inputBuildingBlockGallery.Level)
        {
            case MarkupLevel.Inline:
                ConversionHelpers.ConvertFromNode(galleryContent, null, basementElement, null, outputStylesheet, false);
                break;
            case MarkupLevel.Block:
                ConversionHelpers.ConvertCollection(galleryContent, basementElement, outputStylesheet, false);
                break;
            default:
                throw new NotSupportedException(string.Format("Internal error - Cannot process an inner content of SDT node of a '{0}' type, which has a '{1}' level", inputBuildingBlockGallery.SdtType.ToString(), inputBuildingBlockGallery.Level.ToString()));
        }

        return inputBuildingBlockGallery.NextSibling;
    }
}
