/*
 * Reads a ZIP container into package parts, gives each part a content type taken from the
 * "/[Content_Types].xml" part, and writes the parts back out as ZIP entries. Loading runs in a
 * fixed order: read the entries, parse the content-types part, apply the types to the parts, then
 * call Initialize. Every entry becomes a part, but a part gets a stream only when extraction of
 * all parts is requested or its classified kind is not excluded. Large entries of some kinds are
 * buffered in memory or copied to temporary file storage. Part names and entry names differ only
 * by a leading slash and by the direction of their separators.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class OpenXmlPackage : PackageBase
{
    /// <summary>
    /// BestCompression stays the level unless the comparer constructor replaces it.
    /// </summary>
    private readonly CompressionLevel compressionLevel = CompressionLevel.BestCompression;

    private readonly bool extractAllParts;

    private readonly IProcessor? processor;

    /// <summary>
    /// When this is null, large parts are never copied to temporary file storage.
    /// </summary>
    private TempFileStreamProvider? tempStreamProvider;

    public OpenXmlPackage()
    {
    }

    public OpenXmlPackage(IComparer<string>? comparer, CompressionLevel level)
        : base(comparer)
    {
        compressionLevel = level;
    }

    /// <summary>
    /// The file is opened read-only and closed once Load returns.
    /// </summary>
    public OpenXmlPackage(string path)
    {
        using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
        {
            this.Load(stream);
        }
    }

    /// <summary>
    /// The fields are set before Load because ReadParts and ReadPartStream read them.
    /// </summary>
    public OpenXmlPackage(Stream stream, bool extractAll, IProcessor? processor, TempFileStreamProvider? streamProvider)
    {
        this.processor = processor;
        extractAllParts = extractAll;
        tempStreamProvider = streamProvider;
        this.Load(stream);
    }

    public override void Save(Stream stream)
    {
        var writer = new ZipArchiveWriter(stream, compressionLevel);

        foreach (PackagePart part in this.GetParts())
        {
            // Rewinds each part stream so that the whole of its content is unwrapped and written.
            part.GetStream().Position = 0;
            Stream content = ContainerHeaderHelper.Unwrap(part.GetStream());

            // Removes the leading slash, so "/word/document.xml" becomes the entry
            // "word/document.xml"; the part's modified time is kept on the entry.
            writer.AddEntryWithTimestamp(GetEntryName(part.GetName()), TextUtilities.ReturnStream(content), part.GetModifiedTime());
        }

        // Called after every part has been added, to complete the archive.
        writer.Finish();
    }

    /// <summary>
    /// Drops every relationships part and the content-types part, then writes both kinds again
    /// through PackageSaver and PackageSaveHelper.
    /// </summary>
    public void RemoveContentTypeParts()
    {
        // Parts are gathered first and removed afterwards, so the part collection is not changed
        // while it is being enumerated.
        var partsToRemove = new List<PackagePart>();

        foreach (PackagePart part in this.GetParts())
        {
            if (part.GetContentType() == "application/vnd.openxmlformats-package.relationships+xml" || (part.GetName() == "/[Content_Types].xml"))
            {
                partsToRemove.Add(part);
            }
        }

        foreach (PackagePart part in partsToRemove)
        {
            this.GetParts().Remove(part.GetName());
        }

        PackageSaver.WriteRelationships(this, false);
        PackageSaveHelper.WriteContentTypes(this, false);
    }

    /// <summary>
    /// ApplyContentTypes depends on the map that ReadContentTypes returns, and ReadContentTypes
    /// needs the parts that ReadParts has added.
    /// </summary>
    private void Load(Stream stream)
    {
        this.ReadParts(stream);
        var contentTypes = this.ReadContentTypes();
        this.ApplyContentTypes(contentTypes);
        this.Initialize();
    }

    private void ReadParts(Stream stream)
    {
        using (var reader = new ZipEntryReader(stream))
        {
            while (reader.AdvanceEntry())
            {
                // The content type starts empty; ApplyContentTypes sets it after every entry has
                // been read.
                var part = new PackagePart(GetPartName(reader.ReadEntryName()), string.Empty);
                part.SetModifiedTime(reader.GetModifiedTime());
                this.GetParts().Add(part);
                if (this.extractAllParts || ShouldExtract(part))
                {
                    try
                    {
                        part.SetStream(this.ReadPartStream(reader, part));
                    }
                    catch (PartExtractionException)
                    {
                        this.processor?.Log(
                            LogLevel3.Warning,
                            LogCategory.General,
                            "Unable to extract {0} part.",
                            part.GetName());
                    }
                }
            }
        }

        // Leaves the input stream at its end once all entries have been read.
        stream.Position = stream.Length;
    }

    private Stream ReadPartStream(ZipEntryReader reader, PackagePart part)
    {
        var kind = PartClassifier.Classify(part.GetExtension());
        // Entries of kind 2 that are larger than 1 MiB (1048576 bytes) are returned as an
        // in-memory copy of their compressed bytes.
        if (kind == (ImageKind)2 && reader.GetUncompressedSize() > 1048576L)
        {
            return new MemoryStream(reader.GetCompressedBytes());
        }

        // Entries of kind 1 that are larger than 50 MiB (52428800 bytes) are copied to a temporary
        // stream, which is rewound to 0, but only if the provider allows file storage.
        if (this.tempStreamProvider != null && this.tempStreamProvider.CanUseFileStorage() && kind == (ImageKind)1 && reader.GetUncompressedSize() > 52428800L)
        {
            var target = this.tempStreamProvider.CreateStream();
            reader.CopyEntryTo(target);
            target.Position = 0;
            return target;
        }

        return reader.GetCompressedStream();
    }

    /// <summary>
    /// Returns false for each kind in the case list and true for every other kind.
    /// </summary>
    private static bool ShouldExtract(PackagePart part)
    {
        switch (PartClassifier.Classify(part.GetExtension()))
        {
            case (ImageKind)7:
            case (ImageKind)2:
            case (ImageKind)9:
            case (ImageKind)5:
            case (ImageKind)42:
            case (ImageKind)4:
            case (ImageKind)6:
            case (ImageKind)36:
            case (ImageKind)8:
            case (ImageKind)3:
            case (ImageKind)44:
                return false;
        }

        return true;
    }

    private StringMap ReadContentTypes()
    {
        var contentTypes = new StringMap(false);
        var reader = new XmlDocumentReader(this.GetPart("/[Content_Types].xml").GetStream());
        // Reads children of the Types element: Default and Override entries go into the map, and
        // any other element is skipped to its end.
        while (reader.IsElement("Types"))
        {
            switch (reader.GetLocalName())
            {
                case "Default":
                    ReadDefault(reader, contentTypes);
                    break;
                case "Override":
                    ReadOverride(reader, contentTypes);
                    break;
                default:
                    reader.SkipToEndElement();
                    break;
            }
        }

        return contentTypes;
    }

    /// <summary>
    /// Maps an extension to a content type. The order of the attributes does not matter. An entry
    /// without either attribute is ignored, and a repeated extension overwrites the earlier value.
    /// </summary>
    private static void ReadDefault(XmlDocumentReader reader, StringMap contentTypes)
    {
        string? contentType = null, extension = null;

        while (reader.MoveToNextAttribute())
        {
            switch (reader.GetLocalName())
            {
                case "ContentType":
                    contentType = reader.GetValue();
                    break;
                case "Extension":
                    extension = reader.GetValue();
                    break;
            }
        }

        if (TextUtilities.HasText(contentType) && TextUtilities.HasText(extension))
        {
            contentTypes[extension] = contentType;
        }
    }

    /// <summary>
    /// Same as ReadDefault, but the key is the part name, so one specific part is matched.
    /// </summary>
    private static void ReadOverride(XmlDocumentReader reader, StringMap contentTypes)
    {
        string? contentType = null, partName = null;

        while (reader.MoveToNextAttribute())
        {
            switch (reader.GetLocalName())
            {
                case "ContentType":
                    contentType = reader.GetValue();
                    break;
                case "PartName":
                    partName = reader.GetValue();
                    break;
            }
        }

        if (TextUtilities.HasText(contentType) && TextUtilities.HasText(partName))
        {
            contentTypes[partName] = contentType;
        }
    }

    private void ApplyContentTypes(StringMap contentTypes)
    {
        foreach (PackagePart part in this.GetParts())
        {
            // A part-name override wins. Only when it gives no text is the map searched again by
            // the part's extension, and the content type can stay empty if neither key matches.
            string? contentType = contentTypes[part.GetName()];
            if (!TextUtilities.HasText(contentType))
            {
                contentType = contentTypes[part.GetExtension()];
            }

            part.SetContentType(contentType);
        }
    }

    private static string GetEntryName(string partName)
    {
        return partName.TrimStart('/');
    }

    /// <summary>
    /// For example, "word\media\a.png" becomes "/word/media/a.png".
    /// </summary>
    private static string GetPartName(string entryName)
    {
        return "/" + entryName.Replace('\\', '/');
    }
}
