/*
 * Writes a paged document package by streaming XML into cached components reached through a scene
 * node writer. The constructor opens the component named by GetFixedDocumentName on the writer's
 * target node and leaves its last element open. Each StartPage writes a message into that target
 * component and starts a page document on the source node, leaving elements open that
 * WriteFileList later closes in reverse order; FinishDocument then closes the target component
 * itself. WritePackageParts adds one more component that names the document and links it from the
 * root. All component names derive from one lazily created identifier.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenviNor.FileFormats.Dwf.EPlotInterface;
using ZenviNor.ImageOptions;

internal sealed class DwfxPageExporter : ReportBuilder3
{
    /// <summary>
    /// Page counter for the whole export: its formatted string is the page number text embedded in
    /// page names, and IncrementPageNumber calls GetNewIdentifier on it.
    /// </summary>
    private readonly UniqueIdentifier pageIdentifier;
    /// <summary>
    /// Created on first use by GetOrCreateId and kept afterwards, so base, document and page names
    /// all embed the same value.
    /// </summary>
    private string baseId;
    private DwfxOptions dwfxOptions;
    /// <summary>
    /// Set by StartPage and restored by WriteFileList, so each StartPage needs one WriteFileList
    /// before the next StartPage, which would otherwise overwrite the saved label.
    /// </summary>
    private string previousSessionLabel;
    /// <summary>
    /// Stays 0 until SetScale is called; WriteBorder divides by it, and with 0 the double result is
    /// infinity.
    /// </summary>
    private double scale;

    internal DwfxPageExporter(ResourceArchive context, DwfxOptions options) : base(context, new SceneNodeWriter(context))
    {
        pageIdentifier = new UniqueIdentifier(Guid.NewGuid());
        dwfxOptions = options;
        // Runs last so the target component exists before any StartPage writes a message into it.
        InitializeDocument();
    }
    internal string GetOrCreateId()
    {
        // An empty string counts as unset just like null, so either case yields a new uppercase
        // GUID text.
        if (string.IsNullOrEmpty(baseId))
            baseId = Guid.NewGuid().ToString().ToUpperInvariant();
        return baseId;
    }
    internal double GetScale() => scale;
    internal void SetScale(double value) => scale = value;

    protected override string GetBaseName()
        => string.Format(ResourceStrings2.GetString(-923391552), GetOrCreateId());

    protected override string GetPageTitle()
        => string.Format(ResourceStrings2.GetString(-923402234), GetPageName());

    protected override string GetPageNumberText() => pageIdentifier.FormatAsString();

    private string GetFixedPageDataName()
        => string.Format(ResourceStrings2.GetString(-923400527), GetPageName());

    private string GetPageName()
        => string.Format(ResourceStrings2.GetString(-923391578), pageIdentifier.FormatAsString(), GetBaseName());

    private SceneNodeWriter GetNodeWriter() => GetSession() as SceneNodeWriter;

    private string GetFixedDocumentName()
        => string.Format(ResourceStrings2.GetString(-923391607), GetBaseName());

    internal override void StartPage(float width, float height)
    {
        // The old label is kept for WriteFileList, and the page name becomes the session label
        // before base.StartPage runs.
        previousSessionLabel = GetSessionLabel();
        SetSessionLabel(GetPageName());
        base.StartPage(width, height);

        // Opens the message element and the save-properties element inside it in the target
        // component; both stay open until WriteFileList closes them.
        WriteMessage(((CachedComponent)GetNodeWriter().GetTargetNode()).GetCache());

        // A fresh per-page identifier; the GetNewIdentifier calls below supply the ids for the
        // page element, the image list, the node writer entry and the border.
        UniqueIdentifier idf_page = new UniqueIdentifier(Guid.NewGuid());
        // The source node's cache receives the page's own XML document; its final element, opened
        // further down, stays open for the page content.
        XmlEmitter xel_section = ((CachedComponent)GetNodeWriter().GetSourceNode()).GetCache();
        xel_section.StartDocument(ResourceStrings2.GetString(-923391645));
        xel_section.WriteAttribute(ResourceStrings2.GetString(-923391630), ResourceStrings2.GetString(-923391680));
        xel_section.WriteAttribute(ResourceStrings2.GetString(-923391652), ResourceStrings2.GetString(-923391698));
        xel_section.WriteAttribute(ResourceStrings2.GetString(-923391890), idf_page.GetNewIdentifier());
        xel_section.WriteAttribute(ResourceStrings2.GetString(-923301175), GetPageNumberText());
        xel_section.WriteAttribute(ResourceStrings2.GetString(-923391692), ResourceStrings2.GetString(-923326934));
        xel_section.WriteAttribute(ResourceStrings2.GetString(-923302736), ResourceStrings2.GetString(-923391740));

        DimensionEntity oxf_page_size = new XmlSettingsNode();
        // Size is converted by unit: Millimeter divides by 2.8346457, so a width of 595 becomes
        // about 209.9; Inch and any other unit divide by 72, so 612 becomes 8.5.
        float num = dwfxOptions.VectorRasterizationOptions.PageWidth;
        float num2 = dwfxOptions.VectorRasterizationOptions.PageHeight;
        string text;
        switch (dwfxOptions.VectorRasterizationOptions.UnitType)
        {
            case UnitType.Millimeter:
                text = ResourceStrings2.GetString(-923276928);
                num /= 2.8346457f;
                num2 /= 2.8346457f;
                break;
            case UnitType.Inch:
                text = ResourceStrings2.GetString(-923276934);
                num /= 72f;
                num2 /= 72f;
                break;
            // Any unit other than Millimeter or Inch is handled exactly like Inch, unit text
            // included.
            default:
                text = ResourceStrings2.GetString(-923276934);
                num /= 72f;
                num2 /= 72f;
                break;
        }

        oxf_page_size.SetName5(text);
        // Invariant culture keeps a dot as decimal separator whatever the thread culture, e.g. 8.5
        // rather than 8,5.
        oxf_page_size.SetName6(num.ToString(CultureInfo.InvariantCulture));
        oxf_page_size.SetText(num2.ToString(CultureInfo.InvariantCulture));
        oxf_page_size.SetSecondaryValue(string.Format(ResourceStrings2.GetString(-923398404), oxf_page_size.GetName(), oxf_page_size.GetText()));
        // The background colour's R, G and B channels are formatted into the name field.
        oxf_page_size.SetName(string.Format(ResourceStrings2.GetString(-923304730), dwfxOptions.VectorRasterizationOptions.BackgroundColor.R, dwfxOptions.VectorRasterizationOptions.BackgroundColor.G, dwfxOptions.VectorRasterizationOptions.BackgroundColor.B));
        // Nothing is written if the entity reports itself incomplete.
        WritePageSize(xel_section, oxf_page_size);
        // One image record with fixed resource texts, written under the prefix passed as the last
        // argument.
        List<IMultiVisitor> xps_images = new List<IMultiVisitor>();
        IMultiVisitor oab_xps_image = new TextRecord7();
        oab_xps_image.SetName(ResourceStrings2.GetString(-923398965));
        oab_xps_image.SetLabel(ResourceStrings2.GetString(-923288779));
        oab_xps_image.TertiaryText = ResourceStrings2.GetString(-923307556);
        xps_images.Add(oab_xps_image);
        WriteImages(xel_section, xps_images, idf_page.GetNewIdentifier(), ResourceStrings2.GetString(-923304740));
        // Left open for the page content; WriteFileList closes it and ends this document.
        xel_section.WriteStartElement(ResourceStrings2.GetString(-923391726));

        // The same id becomes the node writer entry's value and WriteBorder's part id, tying the
        // entry to the border's child element.
        string idf_part_page = idf_page.GetNewIdentifier();
        GetNodeWriter().AddEntry(string.Format(ResourceStrings2.GetString(-923391252), GetPageName(), idf_page.GetNewIdentifier()), idf_part_page);
        WriteBorder(xel_section, idf_page.GetNewIdentifier(), idf_part_page);
    }


    /// <summary>
    /// Ends the current page: restores the saved label, closes the page element and ends the source
    /// document, then closes save properties before the message in the target component, innermost
    /// first.
    /// </summary>
    internal override void WriteFileList()
    {
        // Both emitters are taken before the base call, so the ones closed are those current when
        // this method was entered.
        XmlEmitter oml_elem = ((CachedComponent)GetNodeWriter().GetTargetNode()).GetCache();
        XmlEmitter oml_message_elem = ((CachedComponent)GetNodeWriter().GetSourceNode()).GetCache();
        base.WriteFileList();
        SetSessionLabel(previousSessionLabel);
        oml_message_elem.WriteEndElement();
        oml_message_elem.EndDocument();
        CloseSaveProperties(oml_elem);
        CloseMessage(oml_elem);
    }

    /// <summary>
    /// Closes the element InitializeDocument left open and ends the target document after the base
    /// has done its work; page messages are nested inside that element, so this belongs after the
    /// last page's WriteFileList.
    /// </summary>
    internal override void FinishDocument()
    {
        XmlEmitter oml_elem = ((CachedComponent)GetNodeWriter().GetTargetNode()).GetCache();
        base.FinishDocument();
        oml_elem.WriteEndElement();
        oml_elem.EndDocument();
    }

    /// <summary>
    /// This, WriteTableSection and AddLevelEntry are empty overrides, so those base hooks produce
    /// no output here.
    /// </summary>
    protected override void AddSummaryEntry(FileEntry entry) { }
    protected override void WriteTableSection() { }

    /// <summary>
    /// Each call builds a new store over the stream of the session's current entry with the current
    /// scale, so SetScale must come first to take effect.
    /// </summary>
    protected override AttributeStore CreateAttributeStore()
        => new StackedTransformGroup(GetSession(), new AttributeWriter2(GetSession().GetCurrentEntry().GetStream(), true), true, GetScale());

    protected override void AddLevelEntry(FileEntry entry) { }
    /// <summary>
    /// After the base parts, adds a component whose small document names the target document with a
    /// relationship to it, then links that component from the root using the same resource text as
    /// its name.
    /// </summary>
    protected override void WritePackageParts()
    {
        base.WritePackageParts();

        CachedComponent xdc = new CachedComponent(ResourceStrings2.GetString(-923401864), ResourceStrings2.GetString(-923398575));
        GetRootNode().Items().Add(xdc);
        xdc.GetArchive().AddRelationship(ResourceStrings2.GetString(-923401275), GetFixedDocumentName(), false);
        XmlEmitter xel_linkid = xdc.GetCache();
        xel_linkid.StartDocument(ResourceStrings2.GetString(-923391238));
        xel_linkid.WriteAttribute(ResourceStrings2.GetString(-923396443), ResourceStrings2.GetString(-923391280));
        xel_linkid.WriteStartElement(ResourceStrings2.GetString(-923391347));
        xel_linkid.WriteAttribute(ResourceStrings2.GetString(-923391387), GetFixedDocumentName());
        xel_linkid.WriteEndElement();
        xel_linkid.EndDocument();

        GetRootNode().Root().AddRelationship(ResourceStrings2.GetString(-923401974), ResourceStrings2.GetString(-923401864), false);
    }

    /// <summary>
    /// The returned string is discarded; only the call on pageIdentifier is used.
    /// </summary>
    protected override void IncrementPageNumber()
        => pageIdentifier.GetNewIdentifier();

    /// <summary>
    /// ApplyLayout writes a manifest and ApplyTheme a tree, each over the whole root node.
    /// </summary>
    protected override void ApplyLayout()
        => ManifestWriter2.WriteManifest(GetRootNode(), false);

    protected override void ApplyTheme()
        => ManifestWriter.WriteTree(GetRootNode(), false);

    /// <summary>
    /// A null writer or list writes nothing; otherwise a wrapper element named with the prefix
    /// holds the location attribute and one child per image, and is written even for an empty list.
    /// </summary>
    private void WriteImages(XmlEmitter writer, List<IMultiVisitor> images, string location, string prefix)
    {
        if (writer == null || images == null)
            return;

        writer.WriteStartElement(prefix + ResourceStrings2.GetString(-923391384));
        writer.WriteAttribute(ResourceStrings2.GetString(-923391418), location);
        foreach (var xeu_image in images)
            WriteImage(writer, xeu_image, prefix);
        writer.WriteEndElement();
    }

    private void WriteImage(XmlEmitter writer, IMultiVisitor image, string prefix)
    {
        // Null or already handled images are skipped without output; for the rest only non-empty
        // text fields become attributes.
        if (writer == null || image == null || image.IsHandled())
            return;

        writer.WriteStartElement(prefix + ResourceStrings2.GetString(-923391411));
        if (!string.IsNullOrEmpty(image.GetName()))
            writer.WriteAttribute(ResourceStrings2.GetString(-923301175), image.GetName());
        if (!string.IsNullOrEmpty(image.GetLabel()))
            writer.WriteAttribute(ResourceStrings2.GetString(-923334613), image.GetLabel());
        if (!string.IsNullOrEmpty(image.TertiaryText))
            writer.WriteAttribute(ResourceStrings2.GetString(-923391395), image.TertiaryText);
        if (!string.IsNullOrEmpty(image.GetValue()))
            writer.WriteAttribute(ResourceStrings2.GetString(-923391442), image.GetValue());
        if (!string.IsNullOrEmpty(image.GetName5()))
            writer.WriteAttribute(ResourceStrings2.GetString(-923391437), image.GetName5());
        writer.WriteEndElement();
    }

    private void WritePageSize(XmlEmitter writer, DimensionEntity pageSize)
    {
        // Skips null or incomplete entities; empty fields are left out rather than written as
        // empty attributes.
        if (writer == null || pageSize == null || pageSize.IsIncomplete())
            return;

        writer.WriteStartElement(ResourceStrings2.GetString(-923391481));
        if (!string.IsNullOrEmpty(pageSize.GetName5()))
            writer.WriteAttribute(ResourceStrings2.GetString(-923391437), pageSize.GetName5());
        if (!string.IsNullOrEmpty(pageSize.GetName()))
            writer.WriteAttribute(ResourceStrings2.GetString(-923301025), pageSize.GetName());
        if (!string.IsNullOrEmpty(pageSize.GetText()))
            writer.WriteAttribute(ResourceStrings2.GetString(-923301044), pageSize.GetText());
        if (!string.IsNullOrEmpty(pageSize.GetSecondaryValue()))
            writer.WriteAttribute(ResourceStrings2.GetString(-923302736), pageSize.GetSecondaryValue());
        if (!string.IsNullOrEmpty(pageSize.GetTertiaryValue()))
            writer.WriteAttribute(ResourceStrings2.GetString(-923391467), pageSize.GetTertiaryValue());
        if (!string.IsNullOrEmpty(pageSize.GetIdentifier()))
            writer.WriteAttribute(ResourceStrings2.GetString(-923391462), pageSize.GetIdentifier());

        writer.WriteEndElement();
    }

    /// <summary>
    /// Emits a border element carrying the page title name, the given id and a value derived from
    /// the scale, wrapping a child that points to partId.
    /// </summary>
    private void WriteBorder(XmlEmitter writer, string id, string partId)
    {
        if (writer == null)
            return;

        // With scale 1, Inch and any other unit give 1.3333333/96, about 0.0138889, and Millimeter
        // gives 1.3333333/3.7795276, about 0.3527778; doubling the scale halves both.
        double num = 1.3333333333333333 / GetScale();
        switch (dwfxOptions.VectorRasterizationOptions.UnitType)
        {
            case UnitType.Millimeter:
                num /= 3.7795275590551185;
                break;
            case UnitType.Inch:
                num /= 96.0;
                break;
            default:
                num /= 96.0;
                break;
        }

        writer.WriteStartElement(ResourceStrings2.GetString(-923390993));
        writer.WriteAttribute(ResourceStrings2.GetString(-923391798), ResourceStrings2.GetString(-923391037));
        writer.WriteAttribute(ResourceStrings2.GetString(-923391821), ResourceStrings2.GetString(-923391065));
        // Built the same way as in WriteSaveProperties, so both carry equal text as long as the
        // instance count has not changed between the calls.
        writer.WriteAttribute(ResourceStrings2.GetString(-923391816), GetPageTitle() + ResourceStrings2.GetString(-923391087) + StackedTransformGroup.GetNamePrefix() + StackedTransformGroup.GetInstanceCount().ToString());
        writer.WriteAttribute(ResourceStrings2.GetString(-923391890), id);
        // Invariant culture keeps the dot decimal separator in the formatted number.
        writer.WriteAttribute(ResourceStrings2.GetString(-923336536), string.Format(ResourceStrings2.GetString(-923391079), num.ToString(CultureInfo.InvariantCulture)));
        writer.WriteStartElement(ResourceStrings2.GetString(-923391153));
        writer.WriteStartElement(ResourceStrings2.GetString(-923391195));
        writer.WriteAttribute(ResourceStrings2.GetString(-923391890), partId);
        writer.WriteAttribute(ResourceStrings2.GetString(-923391442), ResourceStrings2.GetString(-923396262));
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndElement();
    }

    /// <summary>
    /// Creates the target component named by GetFixedDocumentName, registers it under the root and
    /// writes its header, outline and images with ids from one local identifier; its final element
    /// stays open for page messages until FinishDocument.
    /// </summary>
    private void InitializeDocument()
    {
        UniqueIdentifier indf_part_page = new UniqueIdentifier(Guid.NewGuid());
        GetNodeWriter().SetTargetNode(new CachedComponent(GetFixedDocumentName(), ResourceStrings2.GetString(-923398918)));
        GetRootNode().Items().Add(GetNodeWriter().GetTargetNode());
        XmlEmitter xel_elem = ((CachedComponent)GetNodeWriter().GetTargetNode()).GetCache();
        xel_elem.StartDocument(ResourceStrings2.GetString(-923391172));
        xel_elem.WriteAttribute(ResourceStrings2.GetString(-923391223), ResourceStrings2.GetString(-923391207));
        xel_elem.WriteAttribute(ResourceStrings2.GetString(-923391652), ResourceStrings2.GetString(-923390734));
        xel_elem.WriteAttribute(ResourceStrings2.GetString(-923391890), indf_part_page.GetNewIdentifier());
        WriteOutline(xel_elem, indf_part_page.GetNewIdentifier());
        List<IMultiVisitor> xel_images = new List<IMultiVisitor>();
        IMultiVisitor xel_image = new TextRecord7();
        xel_image.SetName(ResourceStrings2.GetString(-923399238));
        xel_image.SetLabel(ResourceStrings2.GetString(-923307556));
        xel_images.Add(xel_image);

        WriteImages(xel_elem, xel_images, indf_part_page.GetNewIdentifier(), ResourceStrings2.GetString(-923391756));
        xel_elem.WriteStartElement(ResourceStrings2.GetString(-923390728));
    }

    private void WriteOutline(XmlEmitter writer, string target)
    {
        if (writer == null)
            return;

        writer.WriteStartElement(ResourceStrings2.GetString(-923390763));
        writer.WriteStartElement(ResourceStrings2.GetString(-923390816));
        writer.WriteAttribute(ResourceStrings2.GetString(-923391890), target);
        writer.WriteAttribute(ResourceStrings2.GetString(-923301175), ResourceStrings2.GetString(-923304740));
        writer.WriteAttribute(ResourceStrings2.GetString(-923391816), ResourceStrings2.GetString(-923390788));
        writer.WriteEndElement();
        writer.WriteEndElement();
    }

    /// <summary>
    /// The message element and the save-properties element opened inside it are both left open for
    /// WriteFileList; only the recipients element is closed here.
    /// </summary>
    private void WriteMessage(XmlEmitter writer)
    {
        if (writer == null)
            return;

        writer.WriteStartElement(ResourceStrings2.GetString(-923390874));
        writer.WriteAttribute(ResourceStrings2.GetString(-923391442), ResourceStrings2.GetString(-923398861));
        writer.WriteAttribute(ResourceStrings2.GetString(-923301175), string.Format(ResourceStrings2.GetString(-923398828), GetPageNumberText()));
        writer.WriteAttribute(ResourceStrings2.GetString(-923391859), ResourceStrings2.GetString(-923399311));
        WriteRecipients(writer);
        WriteSaveProperties(writer);
    }

    private void WriteRecipients(XmlEmitter writer)
    {
        if (writer == null)
            return;

        writer.WriteStartElement(ResourceStrings2.GetString(-923390860));
        writer.WriteAttribute(ResourceStrings2.GetString(-923390909), ResourceStrings2.GetString(-923288779));
        writer.WriteAttribute(ResourceStrings2.GetString(-923391816), ResourceStrings2.GetString(-923399311));
        writer.WriteEndElement();
    }

    private void WriteSaveProperties(XmlEmitter writer)
    {
        if (writer == null)
            return;

        writer.WriteStartElement(ResourceStrings2.GetString(-923390892));
        writer.WriteStartElement(ResourceStrings2.GetString(-923390938));
        // Takes the first drawing role, so the roles array must not be empty.
        writer.WriteAttribute(ResourceStrings2.GetString(-923391798), DwfPageEPlot.GetDrawingRoles()[0]);
        writer.WriteAttribute(ResourceStrings2.GetString(-923391821), ResourceStrings2.GetString(-923391065));
        writer.WriteAttribute(ResourceStrings2.GetString(-923391816), GetPageTitle() + ResourceStrings2.GetString(-923391087) + StackedTransformGroup.GetNamePrefix() + StackedTransformGroup.GetInstanceCount().ToString());
        writer.WriteEndElement();
        // The second child points to the page data name, which is derived from the current page
        // name.
        writer.WriteStartElement(ResourceStrings2.GetString(-923390938));
        writer.WriteAttribute(ResourceStrings2.GetString(-923391798), ResourceStrings2.GetString(-923399404));
        writer.WriteAttribute(ResourceStrings2.GetString(-923391821), ResourceStrings2.GetString(-923398918));
        writer.WriteAttribute(ResourceStrings2.GetString(-923391816), GetFixedPageDataName());
        writer.WriteEndElement();
    }

    /// <summary>
    /// Each of these closes one element; WriteFileList calls CloseSaveProperties before
    /// CloseMessage to match the nesting WriteMessage opened.
    /// </summary>
    private void CloseSaveProperties(XmlEmitter writer)
    {
        if (writer == null)
            return;
        writer.WriteEndElement();
    }

    private void CloseMessage(XmlEmitter writer)
    {
        if (writer == null)
            return;
        writer.WriteEndElement();
    }
}
