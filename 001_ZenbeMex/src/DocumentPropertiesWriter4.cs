/*
 * Writes an XML document of metadata, manifest, spine and optional guide sections for a set of
 * content and supporting parts, using the document's built-in properties and save options.
 * WriteAll sets the order: root element and attributes, metadata, BuildUniqueIds, then manifest,
 * spine and guide. Manifest and spine entries name parts by IDs looked up by file name in the
 * table BuildUniqueIds fills. Content parts appear in both manifest and spine, supporting parts
 * only in the manifest.
 */
using System;
using System.Collections.Generic;

internal sealed class DocumentPropertiesWriter4 : PropertiesWriterBase
{
    /// <summary>
    /// Content parts are enumerated three times (IDs, manifest, spine) and supporting parts twice,
    /// so both sequences must yield the same parts each time.
    /// </summary>
    private readonly IEnumerable<BinaryResourceBase> mContentParts;
    private readonly IEnumerable<BinaryResourceBase> mSupportingParts;
    /// <summary>
    /// Maps a part's file name to its manifest href; IDs keep the unmapped name.
    /// </summary>
    private readonly FileNameMapper mFileNameMapper;
    private readonly bool mWriteGuide;
    private readonly string mIdentifier;
    /// <summary>
    /// Null until BuildUniqueIds runs; keyed by original file name.
    /// </summary>
    private LookupTable2<string> mUniqueIds;

    internal DocumentPropertiesWriter4(string fileName, SaveContext context, IEnumerable<BinaryResourceBase> contentParts, IEnumerable<BinaryResourceBase> supportingParts, FileNameMapper fileNameMapper, bool writeGuide, string identifier) : base(PropertiesWriterBase.CreateSettings(), fileName, context)
    {
        this.mContentParts = contentParts;
        this.mSupportingParts = supportingParts;
        this.mFileNameMapper = fileNameMapper;
        this.mWriteGuide = writeGuide;
        this.mIdentifier = identifier;
    }

    /// <summary>
    /// Metadata needs no part IDs, so it may come first; moving WriteManifest or WriteSpine before
    /// BuildUniqueIds would make them write raw file names.
    /// </summary>
    internal void WriteAll()
    {
        WriteStandaloneDocument();
        WriteStartElement(StringTable2.Lookup(-2076935184));
        WriteAttribute(StringTable2.Lookup(-2076910360), StringTable2.Lookup(-2076435286));
        WriteAttribute(StringTable2.Lookup(-2076717247), StringTable2.Lookup(-2076437094));
        WriteAttribute(StringTable2.Lookup(-2076437104), StringTable2.Lookup(-2076437064));
        WriteMetadata();
        BuildUniqueIds();
        WriteManifest();
        WriteSpine();
        WriteGuide();
        EndDocument();
    }

    /// <summary>
    /// Title goes through Sanitize, while company, subject and comments are passed as stored.
    /// Created and last-saved times keep their own kind, but the current time, written only when
    /// ExportCurrentDate allows, is converted to UTC first.
    /// </summary>
    private void WriteMetadata()
    {
        WriteStartElement(StringTable2.Lookup(-2076435212));
        WriteAttribute(StringTable2.Lookup(-2076437066), StringTable2.Lookup(-2076435286));
        WriteAttribute(StringTable2.Lookup(-2076935728), StringTable2.Lookup(-2076935743));
        WriteOptionalElement(StringTable2.Lookup(-2076936010), PropertiesWriterBase.Sanitize(GetDocument().BuiltInDocumentProperties.Title));
        WriteCreators();
        WriteOptionalElement(StringTable2.Lookup(-2076437082), GetDocument().BuiltInDocumentProperties.Company);
        WriteElementWithAttribute(StringTable2.Lookup(-2076437045), StringTable2.Lookup(-2076437051), StringTable2.Lookup(-2076437003), FormatDate(GetDocument().BuiltInDocumentProperties.CreatedTime));
        WriteElementWithAttribute(StringTable2.Lookup(-2076437045), StringTable2.Lookup(-2076437051), StringTable2.Lookup(-2076437018), FormatDate(GetDocument().BuiltInDocumentProperties.LastSavedTime));
        if (GetSaveOptions().ExportCurrentDate())
        {
            WriteElementWithAttribute(StringTable2.Lookup(-2076437045), StringTable2.Lookup(-2076437051), StringTable2.Lookup(-2076437493), FormatDate(Clock.Now().ToUniversalTime()));
        }
        WriteOptionalElement(StringTable2.Lookup(-2076936025), GetDocument().BuiltInDocumentProperties.Subject);
        WriteOptionalElement(StringTable2.Lookup(-2076935957), GetDocument().BuiltInDocumentProperties.Comments);
        // The constructor's identifier is written as given, not through GetUniqueId.
        WriteElementWithAttribute(StringTable2.Lookup(-2076437447), StringTable2.Lookup(-2076903949), StringTable2.Lookup(-2076437064), mIdentifier);
        WriteOptionalElement(StringTable2.Lookup(-2076935279), GetLanguageCode());
        if (GetSaveOptions().ExportGeneratorName)
        {
            WriteElementWithAttribute(StringTable2.Lookup(-2076437459), StringTable2.Lookup(-2076437424), StringTable2.Lookup(-2076437439), StringTable2.Lookup(-2076419888));
            WriteMetaElement(StringTable2.Lookup(-2076937099), StringTable2.Lookup(-2076419888));
        }
        WriteFullEndElement();
    }

    private void WriteManifest()
    {
        WriteStartElement(StringTable2.Lookup(-2076435249));
        // The main file's item uses the same fixed name that BuildUniqueIds registers first and
        // WriteSpine points to.
        WriteManifestItem(StringTable2.Lookup(-2076438013), PropertiesWriterBase.GetMainFileName(true), StringTable2.Lookup(-2076437377));
        WriteManifestItems();
        WriteFullEndElement();
    }

    private void WriteSpine()
    {
        WriteStartElement(StringTable2.Lookup(-2076435208));
        // Points at the main file item's ID, then lists content parts in enumeration order.
        WriteAttribute(StringTable2.Lookup(-2076437352), GetUniqueId(StringTable2.Lookup(-2076438013)));
        foreach (BinaryResourceBase contentPart in mContentParts)
        {
            WriteSpineItem(contentPart.GetFileName());
        }
        WriteFullEndElement();
    }

    private void WriteGuide()
    {
        // When writeGuide was true, writes one element whose body is formatted from six looked-up
        // values.
        if (mWriteGuide)
        {
            WriteStartElement(StringTable2.Lookup(-2076437354));
            WriteFormatted(StringTable2.Lookup(-2076397659), new object[] { StringTable2.Lookup(-2076936368), StringTable2.Lookup(-2076437622), StringTable2.Lookup(-2076907344), StringTable2.Lookup(-2076437374), StringTable2.Lookup(-2076873805), StringTable2.Lookup(-2076437704) });
            WriteFullEndElement();
        }
    }

    /// <summary>
    /// Content before supporting parts, the same order BuildUniqueIds registers them in.
    /// </summary>
    private void WriteManifestItems()
    {
        foreach (BinaryResourceBase contentPart in mContentParts)
        {
            WriteManifestItem(contentPart);
        }
        foreach (BinaryResourceBase supportingPart in mSupportingParts)
        {
            WriteManifestItem(supportingPart);
        }
    }

    private void WriteManifestItem(string id, string href, string mediaType)
    {
        WriteStartElement(StringTable2.Lookup(-2076725480));
        WriteAttribute(StringTable2.Lookup(-2076903949), GetUniqueId(id));
        WriteAttribute(StringTable2.Lookup(-2076936368), href);
        WriteAttribute(StringTable2.Lookup(-2076435227), mediaType);
        EndElement();
    }

    private void WriteSpineItem(string id)
    {
        WriteStartElement(StringTable2.Lookup(-2076434579));
        WriteAttribute(StringTable2.Lookup(-2076434529), GetUniqueId(id));
        EndElement();
    }

    private void WriteManifestItem(BinaryResourceBase part)
    {
        string fileName = part.GetFileName();
        WriteManifestItem(fileName, mFileNameMapper.Map(part.GetFileName()), part.GetContentType());
    }

    private static string FormatDate(DateTime date)
    {
        return date.ToString(StringTable2.Lookup(-2076896869));
    }

    /// <summary>
    /// Registers the main file name, then every content and supporting file name, and keeps the
    /// table MakeUniqueNames builds from them.
    /// </summary>
    private void BuildUniqueIds()
    {
        IPooledCollection<string> names = new NameRegistry3();
        names.Add(StringTable2.Lookup(-2076438013));
        foreach (BinaryResourceBase contentPart in mContentParts)
        {
            names.Add(contentPart.GetFileName());
        }
        foreach (BinaryResourceBase supportingPart in mSupportingParts)
        {
            names.Add(supportingPart.GetFileName());
        }
        mUniqueIds = IndentedXmlWriter.MakeUniqueNames(names);
    }

    /// <summary>
    /// Falls back to the given name when the table is not built yet or has no entry for it.
    /// </summary>
    private string GetUniqueId(string name)
    {
        if (mUniqueIds != null)
        {
            string uniqueId = mUniqueIds[name];
            if (uniqueId != null)
            {
                name = uniqueId;
            }
        }
        return name;
    }

    /// <summary>
    /// Splits Author on ';' and trims each piece, so "A; B" writes two creator elements, "A" and
    /// "B".
    /// </summary>
    private void WriteCreators()
    {
        foreach (string author in GetDocument().BuiltInDocumentProperties.Author.Split(new char[] { ';' }))
        {
            WriteElementWithAttribute(StringTable2.Lookup(-2076935978), StringTable2.Lookup(-2076437424), StringTable2.Lookup(-2076437314), author.Trim());
        }
    }
}
