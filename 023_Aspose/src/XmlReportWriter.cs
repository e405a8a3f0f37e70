using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Drawing;

/// <summary>
/// Provides methods for writing XML to a stream.
/// </summary>
internal sealed class XmlReportWriter : IDisposable
{
    #region Fields
    private readonly XmlWriter writer;
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the XmlReportWriter class with the specified path.
    /// </summary>
    /// <param name="path"></param>
    public XmlReportWriter(string path)
    {
        this.writer = XmlWriter.Create(path);

        // The root List element is opened here, so it must be the first thing written.
        // WriteSection and WriteTimestamp add children inside it.
        this.WriteDocumentStart();
    }
    #endregion

    #region Methods
    /// <summary>
    /// Writes an element.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="list"></param>
    public void WriteSection(string name, IList<FontFaceEntry> list)
    {
        this.writer.WriteWhitespace("\t");
        this.writer.WriteStartElement("Entry");

        // write attributes
        this.writer.WriteAttributeString("Name", name);

        this.writer.WriteWhitespace("\n");

        foreach (var entry in list)
        {
            this.writer.WriteWhitespace("\t\t");
            this.writer.WriteStartElement("Region");

            this.writer.WriteAttributeString("Start_offset", entry.d());
            this.writer.WriteAttributeString("End_offset", entry.t());
            this.writer.WriteAttributeString("Name", entry.v());
            this.writer.WriteAttributeString("Description", entry.c());
            this.writer.WriteAttributeString("Details", entry.n());
            this.writer.WriteAttributeString("DrillDown", entry.B());

            this.writer.WriteEndElement();
            this.writer.WriteWhitespace("\n");
        }

        this.writer.WriteWhitespace("\t");
        this.writer.WriteEndElement();
        this.writer.WriteWhitespace("\n");
    }


    /// <summary>
    /// Writes a timestamp of processing
    /// </summary>
    /// <param name="time"></param>
    public void WriteTimestamp(DateTime time)
    {
        this.writer.WriteWhitespace("\t");
        this.writer.WriteStartElement("Timestamp");

        this.writer.WriteValue(time);


        this.writer.WriteEndElement();
        this.writer.WriteWhitespace("\n");
    }

    public void Dispose()
    {
        this.ReleaseResources(true /* disposing */);
        GC.SuppressFinalize(this);
    }

    protected void ReleaseResources(bool disposing)
    {
        // The document is closed only on explicit disposal. If the writer is never disposed, the
        // file is left unfinished.
        if (disposing)
        {
            this.WriteDocumentEnd();
        }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Writes the start of a XML document
    /// </summary>
    private void WriteDocumentStart()
    {
        this.writer.WriteStartDocument();
        this.writer.WriteWhitespace("\n");
        this.writer.WriteStartElement("List");
    }

    /// <summary>
    /// Closes XML document and underlying streams.
    /// </summary>
    private void WriteDocumentEnd()
    {
        // WriteEndDocument closes every element that is still open, including List, before the
        // writer and its file are closed.
        this.writer.WriteEndDocument();
        this.writer.Close();
    }
    #endregion
}
