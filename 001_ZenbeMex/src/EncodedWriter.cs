/*
 * Writes a paged XML document. The constructor starts the document and writes its header, and
 * BeginPage and EndPage wrap each page in an element driven by a new PageWriter. AddResource saves
 * each distinct resource through the shared ResourceFolderSaver, and Finish ends the document and
 * resets that saver. BeginPage must run before AddResource or EndPage, because both use
 * currentPage.
 */
using System;
using System.Collections.Generic;

internal sealed class EncodedWriter
{
    private readonly XmlOutputWriter writer;
    private PageWriter currentPage;
    private readonly ResourceFolderSaver resourceSaver;
    /// <summary>
    /// Numbering is 1-based and advances only in EndPage, so the first page gets 1.
    /// </summary>
    private int pageNumber = 1;
    /// <summary>
    /// Normalized texts already saved anywhere in the document. A resource added on page 1 is
    /// therefore not added again on a later page.
    /// </summary>
    private readonly List<string> addedResources = new List<string>();

    public EncodedWriter(System.IO.Stream stream, SaveOptions2 options)
    {
        this.writer = new XmlOutputWriter(stream, true);
        this.resourceSaver = new ResourceFolderSaver(options);
        this.WriteHeader();
    }

    public void Finish()
    {
        this.writer.EndDocument();
        this.resourceSaver.Reset();
    }

    public void BeginPage(float width, float height)
    {
        this.writer.StartElement(StringTable2.Lookup(-2076719829));
        this.currentPage = new PageWriter(this.resourceSaver, this.writer);
        this.currentPage.BeginPage(this.pageNumber, width, height);
    }

    public void EndPage()
    {
        this.currentPage.EndPage();
        this.writer.EndElement();
        this.pageNumber++;
    }

    public void AddResource(TextAnchor2 anchor)
    {
        if (!this.addedResources.Contains(anchor.GetNormalizedText()))
        {
            this.currentPage.AddResource(this.resourceSaver.SaveResource(anchor.GetNormalizedText()), anchor.Position());
            this.addedResources.Add(anchor.GetNormalizedText());
        }
    }

    private void WriteHeader()
    {
        this.writer.StartDocument(StringTable2.Lookup(-2076719783));
        this.writer.WriteAttributeString(StringTable2.Lookup(-2076910360), StringTable2.Lookup(-2076719795));
        // The title is written raw, through a format string, only when StringHelper accepts it.
        if (StringHelper.IsValid(this.resourceSaver.GetOptions().GetTitle()))
        {
            this.writer.WriteRaw(string.Format(StringTable2.Lookup(-2076719731), this.resourceSaver.GetOptions().GetTitle()));
        }
    }

    public PageWriter GetCurrentPage()
    {
        return this.currentPage;
    }
}
