using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Loading;

/// <summary>
/// Contains logic for working with a package for document loading.
/// </summary>
internal sealed class DocumentLoader
{
    private readonly PackagePartRegistry package;
    private readonly Document document;
    private readonly LoadOptions loadOptions;
    private ItemFlag partLocator;

    // Holds the temporary files created while loading; they are released when loading finishes.
    private readonly TempFileManager tempFiles;

    /// <summary>
    /// Creates a new instance of <see cref="DocumentLoader"/> for the specified document about to be populated.
    /// </summary>
    /// <param name="stream">A <see cref="Stream"/> to read the package from.</param>
    /// <param name="document">The <see cref="Document"/> object that will be populated.</param>
    /// <param name="options">Load options for this load operation.</param>
    /// <exception cref="InvalidOperationException">The load format is not a package format.</exception>
    internal DocumentLoader(Stream stream, Document document, LoadOptions options)
    {
        tempFiles = new TempFileManager(options.TempFolder);
        try
        {
        // Only package formats are accepted. Zipped formats are opened with the temp file manager
        // and, if the document has a warning callback, an adapter for it. Flat formats use
        // FlatOpcReader. Any other load format throws.
        switch (document.OriginalLoadFormat)
        {
            case LoadFormat.Docx:
            case LoadFormat.Docm:
            case LoadFormat.Dotx:
            case LoadFormat.Dotm:
                package = new Document3(stream, options.fgqp(), document.WarningCallback != null
                    ? new WarningCallbackAdapter(document.WarningCallback) :
                    null, tempFiles);
                break;
            case LoadFormat.FlatOpc:
            case LoadFormat.FlatOpcMacroEnabled:
            case LoadFormat.FlatOpcTemplate:
            case LoadFormat.FlatOpcTemplateMacroEnabled:
                package = new FlatOpcReader(stream);
                break;
            default:
                throw new InvalidOperationException(string.Format(StringTable.cgza(1247653033), document.OriginalLoadFormat));
        }
        this.document = document;
        loadOptions = options;
        // The size property is taken from Stream.Length, so the stream must support Length.
        // Non-seekable streams throw here.
        this.document.BuiltInDocumentProperties[StringTable.cgza(1247608675)].fhpd((int)stream.Length);
        // Signatures are collected while the loader is constructed, before FinalizeDocument loads
        // any other part.
        this.LoadSignatures();
        }
        catch
        {
            tempFiles.aqbe();
            throw;
        }
    }

    /// <summary>
    /// A package without the origin part reached from the root has no signatures, and
    /// DigitalSignatures is left unchanged. Each relationship of the origin part is verified in
    /// turn.
    /// </summary>
    private void LoadSignatures()
    {
        PackageFolder origin = package.FindTargetPart(null, StringTable.cgza(1247271227));
        if (origin == null)
        {
            return;
        }

        foreach (ItemEntry relationship in origin.dlmu())
        {
            string target = origin.dlmo(relationship);
            // GetPartOrThrow makes a relationship whose target part is absent throw instead of
            // being skipped.
            SignatureVerifier.bvcc(package.GetPartOrThrow(target).dlms(), (IPartSource)new StreamProvider(package), document.DigitalSignatures, loadOptions.WarningCallback);
        }
    }

    /// <summary>
    /// Loads the remaining parts of the document and releases the temporary files.
    /// </summary>
    internal void FinalizeDocument()
    {
        // The steps run in this order. The main part is loaded only after the earlier passes have
        // run on this loader, and custom parts are written last. The finally block releases temp
        // files even when a step throws.
        try
        {
            this.EnsureExtendedPart();
            DocumentNormalizer.axvp(this);
            ReferenceResolver2.duia(this);
            ModelInitializer.erkk(this);
            ResultWriter.crfu(this.LoadMainPart());
            CustomPartsWriter.dyhd(package.GetRootRelations(), package, document.PackageCustomParts);
        }
        finally
        {
            if (tempFiles != null)
            {
                tempFiles.aqbe();
            }
        }
    }

    private void EnsureExtendedPart()
    {
        // When the root relation exists, the part is only looked up so that a missing part throws.
        // The lookup result is not used.
        if (package.HasRootRelation(GetPartLocator().crcl()))
        {
            package.GetTargetPartOrThrow(null, GetPartLocator().crcl());
        }
        else
        {
            // The package has no such root relation: reset the cached locator before loading the part.
            this.partLocator = null;
            // Clearing partLocator before this call makes GetPartLocator rebuild it from the state
            // changed by cetm, so the lookup below uses the updated locator.
            this.document.fdcp().cetm();

            PackageFolder part = package.GetTargetPartOrThrow(null, this.GetPartLocator().crcl());
            // An absent attribute is read as an empty string. The content kind is set unless the
            // attribute equals the expected value.
            if (part != null && DocumentBuilder2.anvh(package, part, document, loadOptions, document.fdcp()).abfq().aaux(StringTable.cgza(1247652994), string.Empty) != StringTable.cgza(1247652976))
                this.document.fdcp().cetk(ContentKind.cces);
        }
    }

    /// <summary>
    /// Creates a reader for the main part and loads it.
    /// </summary>
    private WordDocumentLoader LoadMainPart()
    {
        PackageFolder part = package.GetTargetPartOrThrow(null, GetPartLocator().crcl());
        WordDocumentLoader reader = DocumentBuilder2.anvh(package, part, document, loadOptions, document.fdcp());
        reader.cjiq();
        return reader;
    }

    /// <summary>
    /// Returns null when the root has no target part with this name.
    /// </summary>
    internal SubDocumentReader OpenPart(string name)
    {
        PackageFolder part = package.FindTargetPart(null, name);
        if (part == null)
            return null;
        return new SubDocumentReader(part, GetDocument().fdcp());
    }

    /// <summary>
    /// Reads the flat package from the beginning of the stream and defines its load format.
    /// </summary>
    internal static LoadFormat DetectFormat(Stream stream)
    {
        BibliographyReader reader = new BibliographyReader(stream);
        // Scans elements until a recognized content type is found. Elements with other names are
        // skipped whole by aauy, and the stream is consumed as it is read.
        while (reader.aaux(StringTable.cgza(1247107994)))
        {
            string name = reader.aavj();
            if (name == StringTable.cgza(1247032536) || name == StringTable.cgza(1247107878))
            {
                string contentType = reader.aaux(StringTable.cgza(1247107888), string.Empty);
                if (contentType == StringTable.cgza(1247276627))
                    return LoadFormat.Docx;
                if (contentType == StringTable.cgza(1247035224))
                    return LoadFormat.Docm;
                if (contentType == StringTable.cgza(1247035149))
                    return LoadFormat.Dotx;
                if (contentType == StringTable.cgza(1247035028))
                    return LoadFormat.Dotm;
            }
            else
            {
                reader.aauy();
            }
        }
        // Reached when no matching element has one of the four content types.
        return LoadFormat.Unknown;
    }

    internal static bool HasRootRelationships(Stream stream)
    {
        return ContainsRelationshipType(stream, StringTable.cgza(1247271227));
    }

    /// <summary>
    /// Reads the flat package from the beginning of the stream and defines if it holds a VBA project.
    /// </summary>
    internal static bool HasMacros(Stream stream)
    {
        // A flat package has macros when it has a relationship of the type built for the VBA part.
        return ContainsRelationshipType(stream, ItemFlag.crck(PartType.Vba, false));
    }

    /// <summary>
    /// Returns true at the first relationship element whose type attribute equals relationshipType,
    /// and false after reading to the end. Other elements are skipped whole.
    /// </summary>
    private static bool ContainsRelationshipType(Stream stream, string relationshipType)
    {
        BibliographyReader reader = new BibliographyReader(stream);
        while (reader.aaux(StringTable.cgza(1247108709)))
        {
            if (reader.aavj() == StringTable.cgza(1247108776))
            {
                if (reader.aaux(StringTable.cgza(1247108765), string.Empty) == relationshipType)
                {
                    return true;
                }
            }
            else
            {
                reader.aauy();
            }
        }
        return false;
    }

    /// <summary>
    /// Built on first use and cached. EnsureExtendedPart clears it so it is rebuilt from the
    /// current document state.
    /// </summary>
    internal ItemFlag GetPartLocator()
    {
        if (partLocator == null)
        {
            partLocator = new ItemFlag(document.fdcp().cets());
        }
        return partLocator;
    }

    internal Document GetDocument()
    {
        return document;
    }
}
