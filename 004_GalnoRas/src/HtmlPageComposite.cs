/*
 * Builds one word-processing document from an HTML model whose root element holds section
 * components. FromEditableDocument takes the model's stylesheets, minus those selecting A4 or A5
 * portrait sections, wraps the root's first child and creates a component for each SectionElement2
 * found. Create instead wraps an existing Document. Apply validates the root through ValidateHtml,
 * then applies each component and appends its document into this one, refreshing fields, layout
 * and word count after every append.
 */
using ZenbeMex;
using ZenbeMex.Loading;
using GalnoRas.Editor;
using System;

/// <summary>
/// Joins a root HTML element (T) and its section components (C) into one ZenbeMex document.
/// Apply appends each component's own document to it in turn.
/// </summary>
internal sealed class HtmlPageComposite<T, C> : ModelNode<T>, IHtmlLoadConfig, IWordsDocumentHost
    where T : ElementNode4, new()
    where C : ElementNode4, new()
{
    private readonly Document document;
    private readonly CssTextCollection cssTexts;
    private HtmlLoadOptions htmlLoadOptions;
    private bool supportsImages;

    #region ++ Constructors & Factory methods ++

    private HtmlPageComposite(Document document, CssTextCollection documentComponent)
    {
        this.document = document;
        this.cssTexts = documentComponent;
        // Images are reported as supported only when the wrapped document's first section has
        // headers or footers.
        this.SetSupportsImages(document.FirstSection.HeadersFooters.Count > 0);
    }

    private HtmlPageComposite(T editableDocument, CssTextCollection documentComponent, HtmlLoadOptions htmlLoadOptions)
        : base(editableDocument)
    {
        // A fresh document is processed and emptied of sections, so after Apply it holds only the
        // sections appended from components; supportsImages stays false on this path.
        this.document = new Document();
        DocumentHelper.ProcessDocument(this.document, LicenseState3.DefaultResources.CheckStatus());
        this.document.Sections.Clear();
        this.cssTexts = documentComponent;
        this.SetLoadOptions(htmlLoadOptions);
    }

    #endregion

    #region ++ Properties ++
    /// <summary>
    /// Gets the options that control how the document is loaded.
    /// </summary>
    public HtmlLoadOptions GetLoadOptions()
    {
        return this.htmlLoadOptions;
    }

    /// <summary>
    /// Sets the options that control how the document is loaded.
    /// </summary>
    public void SetLoadOptions(HtmlLoadOptions htmlLoadOptions)
    {
        this.htmlLoadOptions = htmlLoadOptions;
    }

    public bool GetSupportsImages()
    {
        return this.supportsImages;
    }

    public void SetSupportsImages(bool supportsImages)
    {
        this.supportsImages = supportsImages;
    }

    public override CssTextCollection Context()
    {
        return this.cssTexts;
    }

    public override Document Document()
    {
        return this.document;
    }

    internal override string GetText()
    {
        // Also the class name that ValidateHtml requires on the root element during Apply.
        return "documentMainContent";
    }
    #endregion

    #region ++ Methods ++

    /// <summary>
    /// Validates the content and appends the documents of all components to this document.
    /// </summary>
    /// <param name="kind">The level that the validation result must reach.</param>
    /// <exception cref="ArgumentException">The HTML content is invalid.</exception>
    public override void Apply(DocumentKind2 kind)
    {
        // Throws ArgumentException when the validation result has no child at the requested kind.
        if (!ValidateHtml(DocumentNodeAccessor, GetText()).HasChildAtLevel(kind))
            throw new ArgumentException(String.Format("You're trying to convert an invalid HTML document. The Component must to contain HTML element - {0}.", "<section></section>"));
        foreach (IWordsDocumentHost docComponent in DocumentComponents)
        {
            docComponent.Apply(kind);
            // Components are appended in DocumentComponents order using this document's styles,
            // and the refresh steps repeat after each append.
            Document().AppendDocument(docComponent.Document(), ImportFormatMode.UseDestinationStyles);
            Document().UpdateFields();
            Document().UpdatePageLayout();
            Document().UpdateWordCount();
            Document().JoinRunsWithSameFormatting();
            Document().Cleanup();
            // Overwritten on each pass, so the last component's page color is the one that
            // remains.
            Document().PageColor = docComponent.Document().PageColor;
        }
    }

    /// <summary>
    /// Create new content for the document.
    /// </summary>
    /// <param name="document">The document.</param>
    /// <param name="styleSheet">The style sheet.</param>
    internal static HtmlPageComposite<T, C> Create(Document document, StyleSheet styleSheet)
    {
        CssTextCollection htmlDoc = new CssTextCollection(styleSheet);
        // Load options are left unset on this path.
        return new HtmlPageComposite<T, C>(document, htmlDoc);
    }

    internal static HtmlPageComposite<T, C> FromEditableDocument(EditableDocument editableDocument, HtmlLoadOptions htmlLoadOptions)
    {
        var docPageSectionElements = new CssTextCollection();
        foreach (StyleSheet documentNode in editableDocument.GetModel().GetStyleSheets())
        {
            // Stylesheets that resolve either portrait page-section selector are left out of the
            // collection.
            if (documentNode["section[data-page-type=A4_Portrait]", false] != null)
                continue;
            if (documentNode["section[data-page-type=A5_Portrait]", false] != null)
                continue;

            docPageSectionElements.Add(documentNode);
        }

        // The cast yields null when the first child is not a T, which ValidateHtml later reports
        // as an error during Apply.
        HtmlPageComposite<T, C> htmlDoc = new HtmlPageComposite<T, C>(editableDocument.GetModel().GetRootElement().FirstChildElement() as T, docPageSectionElements, htmlLoadOptions);
        var mutableNodes = htmlDoc.FindAll<SectionElement2>(node => node != null);
        // With no section nodes the composite is returned without components, and Apply then only
        // validates.
        if (mutableNodes == null || mutableNodes.Count <= 0)
            return htmlDoc;
        for (int i = 0; i < mutableNodes.Count; i++)
            htmlDoc.DocumentComponents.Add(DocumentPagesContent<C>.CreateMutableNode(htmlDoc, mutableNodes[i]));
        return htmlDoc;
    }

    internal static TypedNode<T> ValidateHtml(T documentNode, string paramName)
    {
        // A null node, or a node lacking the paramName class when paramName is non-empty, yields
        // an Error result with no children.
        if (documentNode == null)
            return TypedNode<T>.CreateNamed(documentNode, DocumentKind2.Error, "You're trying to convert an invalid HTML. The Component must to contain minimum required meta information.");
        if (!string.IsNullOrEmpty(paramName) && !documentNode.GetContext().GetClassList().HasClass(paramName))
            return TypedNode<T>.CreateNamed(documentNode, DocumentKind2.Error, "You're trying to convert an invalid HTML. The Component must to contain minimum required meta information.");
        var result = TypedNode<T>.Create(documentNode, DocumentKind2.Success);
        // Each child element adds one child result: a Warning when it is not a C, otherwise the
        // component's own check against the "section" name.
        foreach (DocumentNode childNode in documentNode.GetChildElements())
        {
            C elementNode = childNode as C;
            if (elementNode == null)
                result.AddChild(TypedNode<C>.CreateNamed(default(C), DocumentKind2.Warning, "You're trying to convert an invalid HTML. The Component must to contain minimum 1 {0} HTML element."));
            else
                result.AddChild(DocumentPagesContent<C>.IsValidHtml(elementNode, "section"));
        }
        return result;
    }

    #endregion
}
