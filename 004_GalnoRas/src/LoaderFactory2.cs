/*
 * Builds and loads objects from many document, image, mail, archive, GIS and SVG libraries through
 * static methods that share one shape: rewind the input stream with ResetPosition, take a lock
 * object owned by that method alone, construct the object, and pass either the object or its load
 * options to a licenser from VentureLicenserProvider along with License.HasValidLicense and
 * ProductInfo9.Instance(). The PDF methods get a fresh licensed DocumentFactory from
 * GetDocumentFactory before entering their own lock. The two GIS loaders pick a loader or driver
 * from a dictionary keyed by file type. They reuse delegates cached in the nested DelegateCache,
 * and for GML a per-call DriverOptionsHolder carries the caller's options. The bitmap methods and
 * GIS loaders skip the licenser, and several creators and loaders run without a lock.
 */
using Aspose.BarCode.Generation;
using ZenviNor;
using Aspose.Cells;
using Aspose.Diagram;
using Aspose.Email.Storage.Mbox;
using Aspose.Email.Storage.Nsf;
using Aspose.Gis;
using Aspose.Gis.SpatialReferencing;
using SelneNo;
using Aspose.Note;
using DraneZo;
using DraneZo.Facades;
using Aspose.Slides;
using Aspose.Svg;
using PribeVik;
using ZenbeMex;
using ZenbeMex.Loading;
using Aspose.Zip;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;

internal static partial class LoaderFactory2
{
    /// <summary>
    /// Each Lock* field is taken by exactly one method. A lock only serializes concurrent calls to
    /// that same method, while calls to different methods can build objects in parallel. The lock
    /// covers only construction and licensing, and the returned object is used by the caller with
    /// no lock held. No method here holds two of these locks at once: where a method calls another
    /// one, such as GetDocumentFactory, LoadCad or CreateZipArchiveDefault, the inner lock is
    /// released before any outer one is taken.
    /// </summary>
    private static readonly object LockLoadCad = new object();

    private static readonly object LockCreatePdf = new object();

    private static readonly object LockLoadPdf = new object();

    private static readonly object LockLoadPdfWithOptions = new object();

    /// <summary>
    /// Guards only the creation and licensing of a DocumentFactory. The PDF methods take their own
    /// lock afterwards, so the factory lock is never held while a document is being built.
    /// </summary>
    private static readonly object LockCreateDocumentFactory = new object();

    private static readonly object LockCreatePdfFileEditor = new object();

    private static readonly object LockCreateSpreadsheet = new object();

    private static readonly object LockLoadSpreadsheet = new object();

    private static readonly object LockLoadDiagram = new object();

    private static readonly object LockCreateDiagram = new object();

    private static readonly object LockCreateImage = new object();

    private static readonly object LockLoadImage = new object();

    private static readonly object LockLoadPersonalStorage = new object();

    private static readonly object LockLoadMail = new object();

    private static readonly object LockLoadVcf = new object();

    private static readonly object LockLoadNote = new object();

    private static readonly object LockLoadWordprocessingDocument = new object();

    private static readonly object LockCreateArchive = new object();

    private static readonly object LockCreateZipArchive = new object();

    private static readonly object LockLoadZipArchive = new object();

    private static readonly object LockLoad7ZipArchve = new object();

    private static readonly object LockCreate7ZipArchive = new object();

    private static readonly object LockLoadRarArchive = new object();

    private static readonly object LockLoadGZipArchive = new object();

    private static readonly object LockCreateGZipArchive = new object();

    private static readonly object LockLoadTarArchive = new object();

    private static readonly object LockCreateLzipArchive = new object();

    private static readonly object LockLoadLzipArchive = new object();

    private static readonly object LockCreateTarArchive = new object();

    private static readonly object LockCreateBzip2Archive = new object();

    private static readonly object LockLoadBzip2Archive = new object();

    private static readonly object LockCreateZArchive = new object();

    private static readonly object LockLoadZArchive = new object();

    private static readonly object LockCreateZstArchive = new object();

    private static readonly object LockLoadZstArchive = new object();

    private static readonly object LockCreateUueArchive = new object();

    private static readonly object LockLoadUueArchive = new object();

    private static readonly object LockCreateXzArchive = new object();

    private static readonly object LockLoadXzArchive = new object();

    private static readonly object LockCreateCpioArchive = new object();

    private static readonly object LockLoadCpioArchive = new object();

    private static readonly object LockLoadCabArchive = new object();

    private static readonly object LockCreateLzmaArchive = new object();

    private static readonly object LockLoadLzmaArchive = new object();

    private static readonly object LockCreatePsd = new object();

    private static readonly object LockLoadPsd = new object();

    private static readonly object LockCreateBarcode = new object();

    private static readonly object LockLoadMbox = new object();

    private static readonly object LockLoadNsf = new object();

    private static readonly object LockLoadOlm = new object();

    private static readonly object LockCreateScene = new object();

    /// <summary>
    /// Used by LoadBitmap, which constructs from a stream despite the field's name.
    /// </summary>
    private static readonly object LockCreateBitmap = new object();

    private static readonly object LockCreateBitmapWithSize = new object();

    private static readonly object LockCreateBitmapWithSizeAndPixelFormat = new object();

    /// <summary>
    /// Held while LoadVectorLayerWithOptions fills the DelegateCache loader fields. Every write to
    /// those seven fields happens under this lock.
    /// </summary>
    private static readonly object LockLoadGis = new object();

    /// <summary>
    /// Held while LoadVectorLayer fills the DelegateCache driver-factory fields. It is separate
    /// from LockLoadGis because the two sets of fields never overlap.
    /// </summary>
    private static readonly object LockCreateGis = new object();

    private static readonly object LockLoadSvg = new object();

    private static readonly object LockGetSvgRenderer = new object();

    private static readonly object LockGetSvgVectorizer = new object();

    private static readonly object LockCreateIsoArchive = new object();

    private static readonly object LockLoadIsoArchive = new object();

    /// <summary>
    /// Shorthand for LoadCadWithOptions with a freshly constructed default ZenviNor.LoadOptions, so
    /// each call gets its own options object.
    /// </summary>
    public static global::ZenviNor.Image LoadCad(global::System.IO.Stream stream)
    {
        return global::LoaderFactory2.LoadCadWithOptions(stream, new global::ZenviNor.LoadOptions());
    }

    /// <summary>
    /// The licenser here receives the loaded image itself rather than the options, so licensing is
    /// applied only after Image.Load has finished reading the stream. If Load throws, nothing is
    /// licensed and the lock is released by the lock statement.
    /// </summary>
    public static global::ZenviNor.Image LoadCadWithOptions(global::System.IO.Stream stream, global::ZenviNor.LoadOptions options)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadCad)
        {
            global::ZenviNor.Image image = global::ZenviNor.Image.Load(stream, options);
            // The three-argument acka call recurs through the file with only the licenser and the
            // target changing. Its result is ignored, and the loaded object is returned regardless
            // of License.HasValidLicense.
            global::VentureLicenserProvider.GetCadLicenser().acka<global::ZenviNor.Image>(image, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return image;
        }
    }

    /// <summary>
    /// Returns a new empty DraneZo.Document from a factory made for this call. No factory is shared
    /// between calls.
    /// </summary>
    public static global::DraneZo.Document CreatePdfDocument()
    {
        // GetDocumentFactory takes and releases LockCreateDocumentFactory itself. Calling it
        // before entering LockCreatePdf keeps the two locks from ever being held together.
        global::DraneZo.DocumentFactory factory = global::LoaderFactory2.GetDocumentFactory();
        lock (global::LoaderFactory2.LockCreatePdf)
        {
            return factory.CreateDocument();
        }
    }

    /// <summary>
    /// Passes the caller's stream and password straight to CreateDocument with no intermediate
    /// copy, unlike the DraneZo options overload below.
    /// </summary>
    public static global::DraneZo.Document LoadPdfWithPassword(global::System.IO.Stream stream, string password)
    {
        global::LoaderFactory2.ResetPosition(stream);
        global::DraneZo.DocumentFactory factory = global::LoaderFactory2.GetDocumentFactory();
        lock (global::LoaderFactory2.LockLoadPdf)
        {
            return factory.CreateDocument(stream, password);
        }
    }

    /// <summary>
    /// Loads a DraneZo.Document with caller options by first copying the rest of the input into a
    /// MemoryStream. The factory then reads the copy, not the caller's stream, and the caller stays
    /// free to dispose its own stream.
    /// </summary>
    public static global::DraneZo.Document LoadCadWithOptions(global::System.IO.Stream stream, global::DraneZo.LoadOptions options)
    {
        global::LoaderFactory2.ResetPosition(stream);
        global::DraneZo.DocumentFactory factory = global::LoaderFactory2.GetDocumentFactory();
        lock (global::LoaderFactory2.LockLoadPdfWithOptions)
        {
            // The copy is left open because the returned document keeps reading from it.
            global::System.IO.MemoryStream buffer = new global::System.IO.MemoryStream();
            // CopyTo reads from the current position to the end. After ResetPosition, a seekable
            // stream is copied whole. A non-seekable one contributes only the bytes not yet
            // consumed, for example 4 096 of 10 000 if a sniffer already read 5 904.
            stream.CopyTo(buffer);
            // CopyTo leaves the buffer positioned at its end. Without this rewind, CreateDocument
            // would start reading at the end and find no data.
            buffer.Position = 0L;
            return factory.CreateDocument(buffer, options);
        }
    }

    /// <summary>
    /// Creates a new DocumentFactory on every call, with no caching, and licenses it with the PDF
    /// licenser before returning it. All three PDF document methods go through here, so a change to
    /// factory licensing affects each of them.
    /// </summary>
    private static global::DraneZo.DocumentFactory GetDocumentFactory()
    {
        lock (global::LoaderFactory2.LockCreateDocumentFactory)
        {
            global::DraneZo.DocumentFactory factory = new global::DraneZo.DocumentFactory();
            global::VentureLicenserProvider.GetPdfLicenser().acka<global::DraneZo.DocumentFactory>(factory, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return factory;
        }
    }

    /// <summary>
    /// Returns a new PdfFileEditor licensed with the same PDF licenser as the document factory.
    /// </summary>
    public static global::DraneZo.Facades.PdfFileEditor CreatePdfFileEditor()
    {
        lock (global::LoaderFactory2.LockCreatePdfFileEditor)
        {
            global::DraneZo.Facades.PdfFileEditor editor = new global::DraneZo.Facades.PdfFileEditor();
            global::VentureLicenserProvider.GetPdfLicenser().acka<global::DraneZo.Facades.PdfFileEditor>(editor, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return editor;
        }
    }

    /// <summary>
    /// Returns a new empty Workbook licensed with the Cells licenser. The licenser gets the
    /// workbook itself because no load options exist on this path.
    /// </summary>
    public static global::Aspose.Cells.Workbook CreateWorkbook()
    {
        lock (global::LoaderFactory2.LockCreateSpreadsheet)
        {
            global::Aspose.Cells.Workbook workbook = new global::Aspose.Cells.Workbook();
            global::VentureLicenserProvider.GetCellsLicenser().acka<global::Aspose.Cells.Workbook>(workbook, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return workbook;
        }
    }

    /// <summary>
    /// Loads a Workbook, despite the method name. The caller's Cells LoadOptions are passed to the
    /// licenser before the Workbook constructor reads the stream, so the constructor receives the
    /// same options object after licensing.
    /// </summary>
    public static global::Aspose.Cells.Workbook LoadCadWithOptions(global::System.IO.Stream stream, global::Aspose.Cells.LoadOptions options)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadSpreadsheet)
        {
            global::VentureLicenserProvider.GetCellsLicenser().acka<global::Aspose.Cells.LoadOptions>(options, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return new global::Aspose.Cells.Workbook(stream, options);
        }
    }

    /// <summary>
    /// The format map is rebuilt on every call and holds 13 entries, each DiagramFileType mapping
    /// to the LoadFileFormat of the same name. Adding a new diagram type needs an entry here, or
    /// the lookup below throws.
    /// </summary>
    public static global::Aspose.Diagram.Diagram LoadDiagram(global::System.IO.Stream stream, global::GalnoRas.Conversion.FileTypes.DiagramFileType fileType)
    {
        global::System.Collections.Generic.Dictionary<global::GalnoRas.Conversion.FileTypes.DiagramFileType, global::Aspose.Diagram.LoadFileFormat> formats = new global::System.Collections.Generic.Dictionary<global::GalnoRas.Conversion.FileTypes.DiagramFileType, global::Aspose.Diagram.LoadFileFormat>();
        formats.Add(global::GalnoRas.Conversion.FileTypes.DiagramFileType.Vdw, global::Aspose.Diagram.LoadFileFormat.Vdw);
        formats.Add(global::GalnoRas.Conversion.FileTypes.DiagramFileType.Vdx, global::Aspose.Diagram.LoadFileFormat.Vdx);
        formats.Add(global::GalnoRas.Conversion.FileTypes.DiagramFileType.Vsd, global::Aspose.Diagram.LoadFileFormat.Vsd);
        formats.Add(global::GalnoRas.Conversion.FileTypes.DiagramFileType.Vsdm, global::Aspose.Diagram.LoadFileFormat.Vsdm);
        formats.Add(global::GalnoRas.Conversion.FileTypes.DiagramFileType.Vsdx, global::Aspose.Diagram.LoadFileFormat.Vsdx);
        formats.Add(global::GalnoRas.Conversion.FileTypes.DiagramFileType.Vss, global::Aspose.Diagram.LoadFileFormat.Vss);
        formats.Add(global::GalnoRas.Conversion.FileTypes.DiagramFileType.Vssm, global::Aspose.Diagram.LoadFileFormat.Vssm);
        formats.Add(global::GalnoRas.Conversion.FileTypes.DiagramFileType.Vssx, global::Aspose.Diagram.LoadFileFormat.Vssx);
        formats.Add(global::GalnoRas.Conversion.FileTypes.DiagramFileType.Vst, global::Aspose.Diagram.LoadFileFormat.Vst);
        formats.Add(global::GalnoRas.Conversion.FileTypes.DiagramFileType.Vstm, global::Aspose.Diagram.LoadFileFormat.Vstm);
        formats.Add(global::GalnoRas.Conversion.FileTypes.DiagramFileType.Vstx, global::Aspose.Diagram.LoadFileFormat.Vstx);
        formats.Add(global::GalnoRas.Conversion.FileTypes.DiagramFileType.Vsx, global::Aspose.Diagram.LoadFileFormat.Vsx);
        formats.Add(global::GalnoRas.Conversion.FileTypes.DiagramFileType.Vtx, global::Aspose.Diagram.LoadFileFormat.Vtx);
        global::Aspose.Diagram.LoadOptions options = new global::Aspose.Diagram.LoadOptions
        {
            // The dictionary indexer throws KeyNotFoundException for a DiagramFileType with no
            // entry. That happens before the stream is rewound or the lock is taken. For example,
            // DiagramFileType.Vsdx yields LoadFileFormat.Vsdx, but any unlisted value fails here.
            LoadFormat = formats[fileType],
            CultureInfo = global::System.Globalization.CultureInfo.CurrentCulture
        };
        // Rewinds only after the options are built, so a failed format lookup leaves the stream's
        // position untouched.
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadDiagram)
        {
            // Licenses the options object, not the diagram, so licensing is in place before the
            // Diagram constructor starts reading.
            global::VentureLicenserProvider.GetDiagramLicenser().acka<global::Aspose.Diagram.LoadOptions>(options, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return new global::Aspose.Diagram.Diagram(stream, options);
        }
    }

    /// <summary>
    /// Returns a new empty Diagram with the Diagram licenser applied to the object itself.
    /// </summary>
    public static global::Aspose.Diagram.Diagram CreateDiagram()
    {
        lock (global::LoaderFactory2.LockCreateDiagram)
        {
            global::Aspose.Diagram.Diagram diagram = new global::Aspose.Diagram.Diagram();
            global::VentureLicenserProvider.GetDiagramLicenser().acka<global::Aspose.Diagram.Diagram>(diagram, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return diagram;
        }
    }

    /// <summary>
    /// Passes width, height and imageOptions unchanged to SelneNo.Image.Create, with no range
    /// checks in this method. The created image is licensed with the imaging licenser before it is
    /// returned.
    /// </summary>
    public static global::SelneNo.Image CreateImage(global::SelneNo.ImageOptionsBase imageOptions, int width, int height)
    {
        lock (global::LoaderFactory2.LockCreateImage)
        {
            global::SelneNo.Image image = global::SelneNo.Image.Create(imageOptions, width, height);
            global::VentureLicenserProvider.GetImagingLicenser().acka<global::SelneNo.Image>(image, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return image;
        }
    }

    /// <summary>
    /// Rewinds, loads with the library's default detection and licenses the resulting image. No
    /// caller options are accepted.
    /// </summary>
    public static global::SelneNo.Image LoadImage(global::System.IO.Stream stream)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadImage)
        {
            global::SelneNo.Image image = global::SelneNo.Image.Load(stream);
            global::VentureLicenserProvider.GetImagingLicenser().acka<global::SelneNo.Image>(image, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return image;
        }
    }

    public static global::Aspose.Email.Storage.Pst.PersonalStorage LoadPersonalStorage(global::System.IO.Stream stream)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadPersonalStorage)
        {
            global::Aspose.Email.Storage.Pst.PersonalStorageLoadOptions options = new global::Aspose.Email.Storage.Pst.PersonalStorageLoadOptions();
            // Writable is set to false before the options reach the licenser and FromStream, so
            // the storage is requested without write access to the caller's stream.
            options.Writable = false;
            global::VentureLicenserProvider.GetEmailLicenser().acka<global::Aspose.Email.Storage.Pst.PersonalStorageLoadOptions>(options, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return global::Aspose.Email.Storage.Pst.PersonalStorage.FromStream(stream, options);
        }
    }

    /// <summary>
    /// Loads a MailMessage, despite the method name, licensing the caller's Email LoadOptions
    /// before MailMessage.Load reads the stream.
    /// </summary>
    public static global::Aspose.Email.MailMessage LoadCadWithOptions(global::System.IO.Stream stream, global::Aspose.Email.LoadOptions options)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadMail)
        {
            global::VentureLicenserProvider.GetEmailLicenser().acka<global::Aspose.Email.LoadOptions>(options, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return global::Aspose.Email.MailMessage.Load(stream, options);
        }
    }

    /// <summary>
    /// LoadAsMultiple returns every contact found in the stream as a list, not just the first one.
    /// The caller's VCardLoadOptions are licensed first.
    /// </summary>
    public static global::System.Collections.Generic.List<global::Aspose.Email.PersonalInfo.VCard.VCardContact> LoadVCardContacts(global::System.IO.Stream stream, global::Aspose.Email.PersonalInfo.VCard.VCardLoadOptions options)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadVcf)
        {
            global::VentureLicenserProvider.GetEmailLicenser().acka<global::Aspose.Email.PersonalInfo.VCard.VCardLoadOptions>(options, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return global::Aspose.Email.PersonalInfo.VCard.VCardContact.LoadAsMultiple(stream, options);
        }
    }

    /// <summary>
    /// Loads an Aspose.Note.Document, despite the method name, licensing the caller's options
    /// before the constructor reads the stream.
    /// </summary>
    public static global::Aspose.Note.Document LoadCadWithOptions(global::System.IO.Stream stream, global::Aspose.Note.LoadOptions options)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadNote)
        {
            global::VentureLicenserProvider.GetNoteLicenser().acka<global::Aspose.Note.LoadOptions>(options, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return new global::Aspose.Note.Document(stream, options);
        }
    }

    /// <summary>
    /// Unlike most creators here, it takes no lock. Construction and licensing of concurrent calls
    /// can overlap.
    /// </summary>
    public static global::Aspose.Slides.Presentation CreatePresentation()
    {
        global::Aspose.Slides.Presentation presentation = new global::Aspose.Slides.Presentation();
        global::VentureLicenserProvider.GetSlidesLicenser().acka<global::Aspose.Slides.Presentation>(presentation, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
        return presentation;
    }

    /// <summary>
    /// Loads a Presentation, despite the method name, with no lock. The options are licensed before
    /// the Presentation constructor reads the rewound stream.
    /// </summary>
    public static global::Aspose.Slides.Presentation LoadCadWithOptions(global::System.IO.Stream stream, global::Aspose.Slides.LoadOptions options)
    {
        global::LoaderFactory2.ResetPosition(stream);
        global::VentureLicenserProvider.GetSlidesLicenser().acka<global::Aspose.Slides.LoadOptions>(options, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
        return new global::Aspose.Slides.Presentation(stream, options);
    }

    /// <summary>
    /// Rewinds and constructs the Project without a lock, then licenses the loaded project object.
    /// If the constructor throws, licensing is never reached.
    /// </summary>
    public static global::PribeVik.Project LoadProject(global::System.IO.Stream stream)
    {
        global::LoaderFactory2.ResetPosition(stream);
        global::PribeVik.Project project = new global::PribeVik.Project(stream);
        global::VentureLicenserProvider.GetTaskLicenser().acka<global::PribeVik.Project>(project, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
        return project;
    }

    /// <summary>
    /// Returns a new empty ZenbeMex.Document licensed with the Word licenser, again without taking
    /// a lock.
    /// </summary>
    public static global::ZenbeMex.Document CreateWordDocument()
    {
        global::ZenbeMex.Document document = new global::ZenbeMex.Document();
        global::VentureLicenserProvider.GetWordLicenser().acka<global::ZenbeMex.Document>(document, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
        return document;
    }

    /// <summary>
    /// Loads a ZenbeMex.Document, despite the method name, under LockLoadWordprocessingDocument.
    /// The caller's ZenbeMex.Loading.LoadOptions are licensed before construction.
    /// </summary>
    public static global::ZenbeMex.Document LoadCadWithOptions(global::System.IO.Stream stream, global::ZenbeMex.Loading.LoadOptions options)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadWordprocessingDocument)
        {
            global::VentureLicenserProvider.GetWordLicenser().acka<global::ZenbeMex.Loading.LoadOptions>(options, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return new global::ZenbeMex.Document(stream, options);
        }
    }

    /// <summary>
    /// Passes an explicit null ArchiveEntrySettings, where the cast picks the settings constructor
    /// overload. CreateZipArchiveDefault instead passes a new ArchiveEntrySettings and uses a
    /// different lock.
    /// </summary>
    public static global::Aspose.Zip.Archive CreateZipArchive()
    {
        lock (global::LoaderFactory2.LockCreateArchive)
        {
            global::Aspose.Zip.Archive archive = new global::Aspose.Zip.Archive((global::Aspose.Zip.Saving.ArchiveEntrySettings)null);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Archive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// Delegates to CreateZipArchiveWithSettings with a fresh default ArchiveEntrySettings for each
    /// call.
    /// </summary>
    public static global::Aspose.Zip.Archive CreateZipArchiveDefault()
    {
        return global::LoaderFactory2.CreateZipArchiveWithSettings(new global::Aspose.Zip.Saving.ArchiveEntrySettings());
    }

    /// <summary>
    /// The given entry settings are handed to the Archive constructor as they are. A null here
    /// behaves like CreateZipArchive apart from the lock used.
    /// </summary>
    public static global::Aspose.Zip.Archive CreateZipArchiveWithSettings(global::Aspose.Zip.Saving.ArchiveEntrySettings entrySettings)
    {
        lock (global::LoaderFactory2.LockCreateZipArchive)
        {
            global::Aspose.Zip.Archive archive = new global::Aspose.Zip.Archive(entrySettings);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Archive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// Passes null options, which LoadZipArchiveWithOptions replaces with a fresh
    /// ArchiveLoadOptions.
    /// </summary>
    public static global::Aspose.Zip.Archive LoadZipArchive(global::System.IO.Stream stream)
    {
        return global::LoaderFactory2.LoadZipArchiveWithOptions(stream, null);
    }

    public static global::Aspose.Zip.Archive LoadZipArchiveWithOptions(global::System.IO.Stream stream, global::Aspose.Zip.ArchiveLoadOptions loadOptions)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadZipArchive)
        {
            // A null loadOptions is replaced by a new default ArchiveLoadOptions, so the
            // constructor always receives an options object.
            global::Aspose.Zip.ArchiveLoadOptions options = ((loadOptions != null) ? loadOptions : new global::Aspose.Zip.ArchiveLoadOptions());
            // The null ArchiveEntrySettings cast selects the three-argument constructor overload.
            // The archive is licensed after construction, not through its options.
            global::Aspose.Zip.Archive archive = new global::Aspose.Zip.Archive(stream, options, (global::Aspose.Zip.Saving.ArchiveEntrySettings)null);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Archive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// The null string cast picks the SevenZipArchive constructor that takes a string after the
    /// stream. Null is passed for that string.
    /// </summary>
    public static global::Aspose.Zip.SevenZip.SevenZipArchive Load7ZipArchive(global::System.IO.Stream stream)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoad7ZipArchve)
        {
            global::Aspose.Zip.SevenZip.SevenZipArchive archive = new global::Aspose.Zip.SevenZip.SevenZipArchive(stream, (string)null);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.SevenZip.SevenZipArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// Delegates to Create7ZipArchiveWithSettings with a fresh default SevenZipEntrySettings.
    /// </summary>
    public static global::Aspose.Zip.SevenZip.SevenZipArchive Create7ZipArchiveDefault()
    {
        return global::LoaderFactory2.Create7ZipArchiveWithSettings(new global::Aspose.Zip.Saving.SevenZipEntrySettings());
    }

    /// <summary>
    /// The caller's entry settings go to the constructor unchanged, and the new archive is licensed
    /// before it is returned.
    /// </summary>
    public static global::Aspose.Zip.SevenZip.SevenZipArchive Create7ZipArchiveWithSettings(global::Aspose.Zip.Saving.SevenZipEntrySettings entrySettings)
    {
        lock (global::LoaderFactory2.LockCreate7ZipArchive)
        {
            global::Aspose.Zip.SevenZip.SevenZipArchive archive = new global::Aspose.Zip.SevenZip.SevenZipArchive(entrySettings);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.SevenZip.SevenZipArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// Passes null options, which LoadRarArchiveWithOptions replaces with a default
    /// RarArchiveLoadOptions.
    /// </summary>
    public static global::Aspose.Zip.Rar.RarArchive LoadRarArchive(global::System.IO.Stream stream)
    {
        return global::LoaderFactory2.LoadRarArchiveWithOptions(stream, null);
    }

    public static global::Aspose.Zip.Rar.RarArchive LoadRarArchiveWithOptions(global::System.IO.Stream stream, global::Aspose.Zip.Rar.RarArchiveLoadOptions loadOptions)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadRarArchive)
        {
            // As for ZIP, a null loadOptions becomes a new default RarArchiveLoadOptions before
            // construction.
            global::Aspose.Zip.Rar.RarArchiveLoadOptions options = ((loadOptions != null) ? loadOptions : new global::Aspose.Zip.Rar.RarArchiveLoadOptions());
            global::Aspose.Zip.Rar.RarArchive archive = new global::Aspose.Zip.Rar.RarArchive(stream, options);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Rar.RarArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    public static global::Aspose.Zip.Gzip.GzipArchive LoadGzipArchive(global::System.IO.Stream stream)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadGZipArchive)
        {
            // Passes false as the GzipArchive constructor's bool argument after the rewound
            // stream.
            global::Aspose.Zip.Gzip.GzipArchive archive = new global::Aspose.Zip.Gzip.GzipArchive(stream, false);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Gzip.GzipArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// Returns an empty GzipArchive for the caller to fill. Like the other archive creators, it
    /// licenses the archive object itself.
    /// </summary>
    public static global::Aspose.Zip.Gzip.GzipArchive CreateGzipArchive()
    {
        lock (global::LoaderFactory2.LockCreateGZipArchive)
        {
            global::Aspose.Zip.Gzip.GzipArchive archive = new global::Aspose.Zip.Gzip.GzipArchive();
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Gzip.GzipArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// Rewinds and parses a TAR archive from the stream, then licenses it.
    /// </summary>
    public static global::Aspose.Zip.Tar.TarArchive LoadTarArchive(global::System.IO.Stream stream)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadTarArchive)
        {
            global::Aspose.Zip.Tar.TarArchive archive = new global::Aspose.Zip.Tar.TarArchive(stream);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Tar.TarArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// The cast on null picks the LzipArchiveSettings constructor overload, and null is passed as
    /// the settings.
    /// </summary>
    public static global::Aspose.Zip.Lzip.LzipArchive CreateLzipArchive()
    {
        lock (global::LoaderFactory2.LockCreateLzipArchive)
        {
            global::Aspose.Zip.Lzip.LzipArchive archive = new global::Aspose.Zip.Lzip.LzipArchive((global::Aspose.Zip.Lzip.LzipArchiveSettings)null);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Lzip.LzipArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// Rewinds and reads an LZIP archive from the stream, with licensing after construction.
    /// </summary>
    public static global::Aspose.Zip.Lzip.LzipArchive LoadLzipArchive(global::System.IO.Stream stream)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadLzipArchive)
        {
            global::Aspose.Zip.Lzip.LzipArchive archive = new global::Aspose.Zip.Lzip.LzipArchive(stream);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Lzip.LzipArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// Returns an empty TarArchive. It has its own lock, separate from LoadTarArchive, so creating
    /// and loading TAR archives do not block each other.
    /// </summary>
    public static global::Aspose.Zip.Tar.TarArchive CreateTarArchive()
    {
        lock (global::LoaderFactory2.LockCreateTarArchive)
        {
            global::Aspose.Zip.Tar.TarArchive archive = new global::Aspose.Zip.Tar.TarArchive();
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Tar.TarArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// Returns an empty Bzip2Archive licensed with the ZIP licenser.
    /// </summary>
    public static global::Aspose.Zip.Bzip2.Bzip2Archive CreateBzip2Archive()
    {
        lock (global::LoaderFactory2.LockCreateBzip2Archive)
        {
            global::Aspose.Zip.Bzip2.Bzip2Archive archive = new global::Aspose.Zip.Bzip2.Bzip2Archive();
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Bzip2.Bzip2Archive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    public static global::Aspose.Zip.Bzip2.Bzip2Archive LoadBzip2Archive(global::System.IO.Stream stream)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadBzip2Archive)
        {
            // Null Bzip2LoadOptions, with the cast selecting the overload that takes load options.
            global::Aspose.Zip.Bzip2.Bzip2Archive archive = new global::Aspose.Zip.Bzip2.Bzip2Archive(stream, (global::Aspose.Zip.Bzip2.Bzip2LoadOptions)null);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Bzip2.Bzip2Archive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// Returns an empty ZArchive licensed with the ZIP licenser.
    /// </summary>
    public static global::Aspose.Zip.Z.ZArchive CreateZArchive()
    {
        lock (global::LoaderFactory2.LockCreateZArchive)
        {
            global::Aspose.Zip.Z.ZArchive archive = new global::Aspose.Zip.Z.ZArchive();
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Z.ZArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    public static global::Aspose.Zip.Z.ZArchive LoadZArchive(global::System.IO.Stream stream)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadZArchive)
        {
            // Null ZArchiveLoadOptions, where the cast selects the options overload.
            global::Aspose.Zip.Z.ZArchive archive = new global::Aspose.Zip.Z.ZArchive(stream, (global::Aspose.Zip.Z.ZArchiveLoadOptions)null);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Z.ZArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// Returns an empty ZstandardArchive licensed with the ZIP licenser.
    /// </summary>
    public static global::Aspose.Zip.Zstandard.ZstandardArchive CreateZstandardArchive()
    {
        lock (global::LoaderFactory2.LockCreateZstArchive)
        {
            global::Aspose.Zip.Zstandard.ZstandardArchive archive = new global::Aspose.Zip.Zstandard.ZstandardArchive();
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Zstandard.ZstandardArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    public static global::Aspose.Zip.Zstandard.ZstandardArchive LoadZstandardArchive(global::System.IO.Stream stream)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadZstArchive)
        {
            // Null ZstandardLoadOptions, where the cast selects the options overload.
            global::Aspose.Zip.Zstandard.ZstandardArchive archive = new global::Aspose.Zip.Zstandard.ZstandardArchive(stream, (global::Aspose.Zip.Zstandard.ZstandardLoadOptions)null);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Zstandard.ZstandardArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// Returns an empty UueArchive licensed with the ZIP licenser.
    /// </summary>
    public static global::Aspose.Zip.Uue.UueArchive CreateUueArchive()
    {
        lock (global::LoaderFactory2.LockCreateUueArchive)
        {
            global::Aspose.Zip.Uue.UueArchive archive = new global::Aspose.Zip.Uue.UueArchive();
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Uue.UueArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// Rewinds and reads a UUE archive, with licensing after construction.
    /// </summary>
    public static global::Aspose.Zip.Uue.UueArchive LoadUueArchive(global::System.IO.Stream stream)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadUueArchive)
        {
            global::Aspose.Zip.Uue.UueArchive archive = new global::Aspose.Zip.Uue.UueArchive(stream);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Uue.UueArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    public static global::Aspose.Zip.Xz.XzArchive CreateXzArchive()
    {
        lock (global::LoaderFactory2.LockCreateXzArchive)
        {
            // Null XzArchiveSettings, where the cast selects the settings constructor overload.
            global::Aspose.Zip.Xz.XzArchive archive = new global::Aspose.Zip.Xz.XzArchive((global::Aspose.Zip.Xz.Settings.XzArchiveSettings)null);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Xz.XzArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// Rewinds and reads an XZ archive from the stream.
    /// </summary>
    public static global::Aspose.Zip.Xz.XzArchive LoadXzArchive(global::System.IO.Stream stream)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadXzArchive)
        {
            global::Aspose.Zip.Xz.XzArchive archive = new global::Aspose.Zip.Xz.XzArchive(stream);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Xz.XzArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// Returns an empty CpioArchive licensed with the ZIP licenser.
    /// </summary>
    public static global::Aspose.Zip.Cpio.CpioArchive CreateCpioArchive()
    {
        lock (global::LoaderFactory2.LockCreateCpioArchive)
        {
            global::Aspose.Zip.Cpio.CpioArchive archive = new global::Aspose.Zip.Cpio.CpioArchive();
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Cpio.CpioArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// Rewinds and reads a CPIO archive from the stream.
    /// </summary>
    public static global::Aspose.Zip.Cpio.CpioArchive LoadCpioArchive(global::System.IO.Stream stream)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadCpioArchive)
        {
            global::Aspose.Zip.Cpio.CpioArchive archive = new global::Aspose.Zip.Cpio.CpioArchive(stream);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Cpio.CpioArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// CAB appears here only as a loader. This class has no CAB create method.
    /// </summary>
    public static global::Aspose.Zip.Cab.CabArchive LoadCabArchive(global::System.IO.Stream stream)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadCabArchive)
        {
            global::Aspose.Zip.Cab.CabArchive archive = new global::Aspose.Zip.Cab.CabArchive(stream);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Cab.CabArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    public static global::Aspose.Zip.LZMA.LzmaArchive CreateLzmaArchive()
    {
        lock (global::LoaderFactory2.LockCreateLzmaArchive)
        {
            // Null LzmaArchiveSettings, where the cast selects the settings constructor overload.
            global::Aspose.Zip.LZMA.LzmaArchive archive = new global::Aspose.Zip.LZMA.LzmaArchive((global::Aspose.Zip.LZMA.LzmaArchiveSettings)null);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.LZMA.LzmaArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// Rewinds and reads an LZMA archive from the stream.
    /// </summary>
    public static global::Aspose.Zip.LZMA.LzmaArchive LoadLzmaArchive(global::System.IO.Stream stream)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadLzmaArchive)
        {
            global::Aspose.Zip.LZMA.LzmaArchive archive = new global::Aspose.Zip.LZMA.LzmaArchive(stream);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.LZMA.LzmaArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// Passes width and height straight to the PsdImage constructor and licenses the new image with
    /// the PSD licenser.
    /// </summary>
    public static global::Aspose.PSD.FileFormats.Psd.PsdImage CreatePsdImage(int width, int height)
    {
        lock (global::LoaderFactory2.LockCreatePsd)
        {
            global::Aspose.PSD.FileFormats.Psd.PsdImage image = new global::Aspose.PSD.FileFormats.Psd.PsdImage(width, height);
            global::VentureLicenserProvider.GetPsdLicenser().acka<global::Aspose.PSD.FileFormats.Psd.PsdImage>(image, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return image;
        }
    }

    /// <summary>
    /// Loads an Aspose.PSD.Image, despite the method name. A null options argument is replaced by a
    /// new PsdLoadOptions inside the lock. The loaded image is licensed, not the options.
    /// </summary>
    public static global::Aspose.PSD.Image LoadCadWithOptions(global::System.IO.Stream stream, global::Aspose.PSD.LoadOptions options)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadPsd)
        {
            if (options == null)
            {
                options = new global::Aspose.PSD.ImageLoadOptions.PsdLoadOptions();
            }
            global::Aspose.PSD.Image image = global::Aspose.PSD.Image.Load(stream, options);
            global::VentureLicenserProvider.GetPsdLicenser().acka<global::Aspose.PSD.Image>(image, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return image;
        }
    }

    /// <summary>
    /// Creates a BarcodeGenerator for the given encode type and licenses the generator itself.
    /// </summary>
    public static global::Aspose.BarCode.Generation.BarcodeGenerator CreateBarcodeGenerator(global::Aspose.BarCode.Generation.BaseEncodeType encodeType)
    {
        lock (global::LoaderFactory2.LockCreateBarcode)
        {
            global::Aspose.BarCode.Generation.BarcodeGenerator generator = new global::Aspose.BarCode.Generation.BarcodeGenerator(encodeType);
            global::VentureLicenserProvider.GetBarCodeLicenser().acka<global::Aspose.BarCode.Generation.BarcodeGenerator>(generator, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return generator;
        }
    }

    /// <summary>
    /// A null options argument is replaced by a default MboxLoadOptions. The options are licensed
    /// before the reader is constructed, so the reader is built with the licensed options.
    /// </summary>
    public static global::Aspose.Email.Storage.Mbox.MboxrdStorageReader LoadMboxReader(global::System.IO.Stream stream, global::Aspose.Email.Storage.Mbox.MboxLoadOptions options)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadMbox)
        {
            if (options == null)
            {
                options = new global::Aspose.Email.Storage.Mbox.MboxLoadOptions();
            }
            global::VentureLicenserProvider.GetEmailLicenser().acka<global::Aspose.Email.Storage.Mbox.MboxLoadOptions>(options, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return new global::Aspose.Email.Storage.Mbox.MboxrdStorageReader(stream, options);
        }
    }

    public static global::Aspose.Email.Storage.Nsf.NotesStorageFacility LoadNsfStorage(global::System.IO.Stream stream)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadNsf)
        {
            // The caller cannot supply NSF options. A new NsfLoadOptions is made for each call and
            // licensed before the storage opens the stream.
            global::Aspose.Email.Storage.Nsf.NsfLoadOptions options = new global::Aspose.Email.Storage.Nsf.NsfLoadOptions();
            global::VentureLicenserProvider.GetEmailLicenser().acka<global::Aspose.Email.Storage.Nsf.NsfLoadOptions>(options, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return new global::Aspose.Email.Storage.Nsf.NotesStorageFacility(stream, options);
        }
    }

    /// <summary>
    /// Opens OLM storage with FromStream and licenses the returned storage object afterwards.
    /// </summary>
    public static global::Aspose.Email.Storage.Olm.OlmStorage LoadOlmStorage(global::System.IO.Stream stream)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadOlm)
        {
            global::Aspose.Email.Storage.Olm.OlmStorage storage = global::Aspose.Email.Storage.Olm.OlmStorage.FromStream(stream);
            global::VentureLicenserProvider.GetEmailLicenser().acka<global::Aspose.Email.Storage.Olm.OlmStorage>(storage, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return storage;
        }
    }

    /// <summary>
    /// Returns a new empty Scene licensed with the ThreeD licenser.
    /// </summary>
    public static global::Aspose.ThreeD.Scene CreateScene()
    {
        lock (global::LoaderFactory2.LockCreateScene)
        {
            global::Aspose.ThreeD.Scene scene = new global::Aspose.ThreeD.Scene();
            global::VentureLicenserProvider.GetThreeDLicenser().acka<global::Aspose.ThreeD.Scene>(scene, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return scene;
        }
    }

    /// <summary>
    /// Unlike the other stream loaders, it does not call ResetPosition. The stream is passed to the
    /// Bitmap constructor at whatever position the caller left it, and no licenser is involved.
    /// </summary>
    public static global::System.Drawing.Bitmap LoadBitmap(global::System.IO.Stream stream)
    {
        lock (global::LoaderFactory2.LockCreateBitmap)
        {
            return new global::System.Drawing.Bitmap(stream);
        }
    }

    /// <summary>
    /// Bitmap(width, height) creates a 32-bit ARGB image. System.Drawing throws ArgumentException
    /// when either size is not a positive value it can allocate.
    /// </summary>
    public static global::System.Drawing.Bitmap CreateBitmap(int width, int height)
    {
        lock (global::LoaderFactory2.LockCreateBitmapWithSize)
        {
            return new global::System.Drawing.Bitmap(width, height);
        }
    }

    /// <summary>
    /// Same as CreateBitmap but with an explicit pixel format, under its own lock.
    /// </summary>
    public static global::System.Drawing.Bitmap CreateBitmapWithPixelFormat(int width, int height, global::System.Drawing.Imaging.PixelFormat pixelFormat)
    {
        lock (global::LoaderFactory2.LockCreateBitmapWithSizeAndPixelFormat)
        {
            return new global::System.Drawing.Bitmap(width, height, pixelFormat);
        }
    }

    /// <summary>
    /// A new holder per call lets the GML loader carry this call's driverOptions, so concurrent
    /// calls with different options do not share state. The other formats use cached static
    /// delegates, which have no access to driverOptions. This method does not rewind the stream.
    /// </summary>
    public static global::Aspose.Gis.VectorLayer LoadVectorLayerWithOptions(global::GalnoRas.Conversion.FileTypes.FileType fileType, global::System.IO.Stream stream, global::Aspose.Gis.DriverOptions driverOptions)
    {
        global::LoaderFactory2.DriverOptionsHolder holder = new global::LoaderFactory2.DriverOptionsHolder();
        holder.Options = driverOptions;
        lock (global::LoaderFactory2.LockLoadGis)
        {
            // Rebuilt on each call with eight entries: Kml, TopoJson, GeoJson, Gml, Gdb, Gpx, Shp
            // and Osm.
            global::System.Collections.Generic.Dictionary<global::GalnoRas.Conversion.FileTypes.FileType, global::System.Func<global::System.IO.Stream, global::Aspose.Gis.VectorLayer>> loaders = new global::System.Collections.Generic.Dictionary<global::GalnoRas.Conversion.FileTypes.FileType, global::System.Func<global::System.IO.Stream, global::Aspose.Gis.VectorLayer>>();
            // The ?? assignment creates the loader delegate on first use and stores it in
            // DelegateCache, and later calls reuse it. Because this runs under LockLoadGis, each
            // cached field is written by one thread at a time.
            loaders.Add(global::GalnoRas.Conversion.FileTypes.GisFileType.Kml, (global::LoaderFactory2.DelegateCache.KmlLoader ?? (global::LoaderFactory2.DelegateCache.KmlLoader = new global::System.Func<global::System.IO.Stream, global::Aspose.Gis.VectorLayer>(global::LoaderFactory2.DelegateCache.Instance.bvmy))));
            loaders.Add(global::GalnoRas.Conversion.FileTypes.GisFileType.TopoJson, (global::LoaderFactory2.DelegateCache.TopoJsonLoader ?? (global::LoaderFactory2.DelegateCache.TopoJsonLoader = new global::System.Func<global::System.IO.Stream, global::Aspose.Gis.VectorLayer>(global::LoaderFactory2.DelegateCache.Instance.bvmz))));
            loaders.Add(global::GalnoRas.Conversion.FileTypes.GisFileType.GeoJson, (global::LoaderFactory2.DelegateCache.GeoJsonLoader ?? (global::LoaderFactory2.DelegateCache.GeoJsonLoader = new global::System.Func<global::System.IO.Stream, global::Aspose.Gis.VectorLayer>(global::LoaderFactory2.DelegateCache.Instance.bvna))));
            // GML is not cached, because its delegate is bound to this call's holder and therefore
            // to this call's driverOptions.
            loaders.Add(global::GalnoRas.Conversion.FileTypes.GisFileType.Gml, new global::System.Func<global::System.IO.Stream, global::Aspose.Gis.VectorLayer>(holder.bvng));
            loaders.Add(global::GalnoRas.Conversion.FileTypes.GisFileType.Gdb, (global::LoaderFactory2.DelegateCache.GdbLoader ?? (global::LoaderFactory2.DelegateCache.GdbLoader = new global::System.Func<global::System.IO.Stream, global::Aspose.Gis.VectorLayer>(global::LoaderFactory2.DelegateCache.Instance.bvnb))));
            loaders.Add(global::GalnoRas.Conversion.FileTypes.GisFileType.Gpx, (global::LoaderFactory2.DelegateCache.GpxLoader ?? (global::LoaderFactory2.DelegateCache.GpxLoader = new global::System.Func<global::System.IO.Stream, global::Aspose.Gis.VectorLayer>(global::LoaderFactory2.DelegateCache.Instance.bvnc))));
            loaders.Add(global::GalnoRas.Conversion.FileTypes.GisFileType.Shp, (global::LoaderFactory2.DelegateCache.ShpLoader ?? (global::LoaderFactory2.DelegateCache.ShpLoader = new global::System.Func<global::System.IO.Stream, global::Aspose.Gis.VectorLayer>(global::LoaderFactory2.DelegateCache.Instance.bvnd))));
            loaders.Add(global::GalnoRas.Conversion.FileTypes.GisFileType.Osm, (global::LoaderFactory2.DelegateCache.OsmLoader ?? (global::LoaderFactory2.DelegateCache.OsmLoader = new global::System.Func<global::System.IO.Stream, global::Aspose.Gis.VectorLayer>(global::LoaderFactory2.DelegateCache.Instance.bvne))));
            // The indexer throws KeyNotFoundException for a file type with no entry. Otherwise the
            // chosen loader receives the stream at its current position.
            global::Aspose.Gis.VectorLayer layer = loaders[fileType].Invoke(stream);
            // When License.HasValidLicense is true, the layer's Equals is called with
            // Sentinels.arr and the result is discarded. The same layer is returned in both cases.
            if (global::GalnoRas.Conversion.License.HasValidLicense)
            {
                ((object)layer).Equals(global::Sentinels.arr);
            }
            return layer;
        }
    }

    /// <summary>
    /// Opens a layer without caller options by building a FileDriver from a per-file-type factory.
    /// WGS84 is chosen as the spatial reference whenever that driver supports it. The whole lookup
    /// and creation run under LockCreateGis, and the stream is not rewound here.
    /// </summary>
    public static global::Aspose.Gis.VectorLayer LoadVectorLayer(global::GalnoRas.Conversion.FileTypes.FileType fileType, global::System.IO.Stream stream)
    {
        lock (global::LoaderFactory2.LockCreateGis)
        {
            // Holds seven entries: GeoJson, TopoJson, Gdb, Gml, Kml, Osm and Gpx. Shp has no
            // entry, so this method throws KeyNotFoundException for it, while
            // LoadVectorLayerWithOptions accepts Shp.
            global::System.Collections.Generic.Dictionary<global::GalnoRas.Conversion.FileTypes.FileType, global::System.Func<global::Aspose.Gis.FileDriver>> drivers = new global::System.Collections.Generic.Dictionary<global::GalnoRas.Conversion.FileTypes.FileType, global::System.Func<global::Aspose.Gis.FileDriver>>();
            // Each driver-factory delegate is created on first use and cached in DelegateCache.
            // The pairing of keys to cached fields is exactly as written on these lines, and the
            // lookup below follows it.
            drivers.Add(global::GalnoRas.Conversion.FileTypes.GisFileType.GeoJson, (global::LoaderFactory2.DelegateCache.KmlDriverFactory ?? (global::LoaderFactory2.DelegateCache.KmlDriverFactory = new global::System.Func<global::Aspose.Gis.FileDriver>(global::LoaderFactory2.DelegateCache.Instance.bvmy))));
            drivers.Add(global::GalnoRas.Conversion.FileTypes.GisFileType.TopoJson, (global::LoaderFactory2.DelegateCache.TopoJsonDriverFactory ?? (global::LoaderFactory2.DelegateCache.TopoJsonDriverFactory = new global::System.Func<global::Aspose.Gis.FileDriver>(global::LoaderFactory2.DelegateCache.Instance.bvmz))));
            drivers.Add(global::GalnoRas.Conversion.FileTypes.GisFileType.Gdb, (global::LoaderFactory2.DelegateCache.GeoJsonDriverFactory ?? (global::LoaderFactory2.DelegateCache.GeoJsonDriverFactory = new global::System.Func<global::Aspose.Gis.FileDriver>(global::LoaderFactory2.DelegateCache.Instance.bvna))));
            drivers.Add(global::GalnoRas.Conversion.FileTypes.GisFileType.Gml, (global::LoaderFactory2.DelegateCache.GdbDriverFactory ?? (global::LoaderFactory2.DelegateCache.GdbDriverFactory = new global::System.Func<global::Aspose.Gis.FileDriver>(global::LoaderFactory2.DelegateCache.Instance.bvnb))));
            drivers.Add(global::GalnoRas.Conversion.FileTypes.GisFileType.Kml, (global::LoaderFactory2.DelegateCache.GpxDriverFactory ?? (global::LoaderFactory2.DelegateCache.GpxDriverFactory = new global::System.Func<global::Aspose.Gis.FileDriver>(global::LoaderFactory2.DelegateCache.Instance.bvnc))));
            drivers.Add(global::GalnoRas.Conversion.FileTypes.GisFileType.Osm, (global::LoaderFactory2.DelegateCache.ShpDriverFactory ?? (global::LoaderFactory2.DelegateCache.ShpDriverFactory = new global::System.Func<global::Aspose.Gis.FileDriver>(global::LoaderFactory2.DelegateCache.Instance.bvnd))));
            drivers.Add(global::GalnoRas.Conversion.FileTypes.GisFileType.Gpx, (global::LoaderFactory2.DelegateCache.OsmDriverFactory ?? (global::LoaderFactory2.DelegateCache.OsmDriverFactory = new global::System.Func<global::Aspose.Gis.FileDriver>(global::LoaderFactory2.DelegateCache.Instance.bvne))));
            // Each call invokes the factory, so every layer gets the driver instance that the
            // factory returns for this call.
            global::Aspose.Gis.FileDriver driver = drivers[fileType].Invoke();
            global::Aspose.Gis.VectorLayer layer;
            // Picks the WGS84 overload only when the driver reports support. Otherwise the layer
            // is created with the driver's default reference system.
            if (driver.SupportsSpatialReferenceSystem(global::Aspose.Gis.SpatialReferencing.SpatialReferenceSystem.Wgs84))
            {
                // AbstractPath.FromStream wraps the caller's stream as the layer's source, so the
                // layer reads through it after this method returns.
                layer = global::Aspose.Gis.VectorLayer.Create(global::Aspose.Gis.AbstractPath.FromStream(stream), driver, global::Aspose.Gis.SpatialReferencing.SpatialReferenceSystem.Wgs84);
            }
            else
            {
                layer = global::Aspose.Gis.VectorLayer.Create(global::Aspose.Gis.AbstractPath.FromStream(stream), driver);
            }
            // Same HasValidLicense branch as in LoadVectorLayerWithOptions. The Equals result is
            // discarded and the layer is returned either way.
            if (global::GalnoRas.Conversion.License.HasValidLicense)
            {
                ((object)layer).Equals(global::Sentinels.arr);
            }
            return layer;
        }
    }

    /// <summary>
    /// Passes "." as the base URI argument together with the caller's configuration, then licenses
    /// the resulting SVGDocument.
    /// </summary>
    public static global::Aspose.Svg.SVGDocument LoadSvgDocument(global::System.IO.Stream stream, global::Aspose.Svg.Configuration configuration)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadSvg)
        {
            global::Aspose.Svg.SVGDocument document = new global::Aspose.Svg.SVGDocument(stream, ".", configuration);
            global::VentureLicenserProvider.GetSvgLicenser().acka<global::Aspose.Svg.SVGDocument>(document, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return document;
        }
    }

    /// <summary>
    /// Returns a new SvgRenderer licensed with the SVG licenser.
    /// </summary>
    public static global::Aspose.Svg.Rendering.SvgRenderer CreateSvgRenderer()
    {
        lock (global::LoaderFactory2.LockGetSvgRenderer)
        {
            global::Aspose.Svg.Rendering.SvgRenderer renderer = new global::Aspose.Svg.Rendering.SvgRenderer();
            global::VentureLicenserProvider.GetSvgLicenser().acka<global::Aspose.Svg.Rendering.SvgRenderer>(renderer, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return renderer;
        }
    }

    /// <summary>
    /// Returns a new ImageVectorizer licensed with the SVG licenser.
    /// </summary>
    public static global::Aspose.Svg.ImageVectorization.ImageVectorizer CreateImageVectorizer()
    {
        lock (global::LoaderFactory2.LockGetSvgVectorizer)
        {
            global::Aspose.Svg.ImageVectorization.ImageVectorizer vectorizer = new global::Aspose.Svg.ImageVectorization.ImageVectorizer();
            global::VentureLicenserProvider.GetSvgLicenser().acka<global::Aspose.Svg.ImageVectorization.ImageVectorizer>(vectorizer, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return vectorizer;
        }
    }

    /// <summary>
    /// Returns an empty IsoArchive licensed with the ZIP licenser.
    /// </summary>
    public static global::Aspose.Zip.Iso.IsoArchive CreateIsoArchive()
    {
        lock (global::LoaderFactory2.LockCreateIsoArchive)
        {
            global::Aspose.Zip.Iso.IsoArchive archive = new global::Aspose.Zip.Iso.IsoArchive();
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Iso.IsoArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    public static global::Aspose.Zip.Iso.IsoArchive LoadIsoArchive(global::System.IO.Stream stream)
    {
        global::LoaderFactory2.ResetPosition(stream);
        lock (global::LoaderFactory2.LockLoadIsoArchive)
        {
            // Null IsoLoadOptions, where the cast selects the overload that takes load options.
            global::Aspose.Zip.Iso.IsoArchive archive = new global::Aspose.Zip.Iso.IsoArchive(stream, (global::Aspose.Zip.Iso.IsoLoadOptions)null);
            global::VentureLicenserProvider.GetZipLicenser().acka<global::Aspose.Zip.Iso.IsoArchive>(archive, global::GalnoRas.Conversion.License.HasValidLicense, global::ProductInfo9.Instance());
            return archive;
        }
    }

    /// <summary>
    /// Moves a seekable stream back to offset 0, so a loader sees the whole content even after a
    /// format sniffer has consumed, say, the first 512 bytes. Non-seekable streams are left where
    /// they are. A null stream throws NullReferenceException at the CanSeek check.
    /// </summary>
    private static void ResetPosition(global::System.IO.Stream stream)
    {
        if (stream.CanSeek)
        {
            stream.Seek(0L, global::System.IO.SeekOrigin.Begin);
        }
    }

    [global::System.Serializable]
    private sealed partial class DelegateCache
    {
        /// <summary>
        /// The seven loader fields start null and are filled on first use by
        /// LoadVectorLayerWithOptions. All of them bind methods of the single Instance.
        /// </summary>
        public static global::System.Func<global::System.IO.Stream, global::Aspose.Gis.VectorLayer> KmlLoader;

        public static global::System.Func<global::System.IO.Stream, global::Aspose.Gis.VectorLayer> TopoJsonLoader;

        public static global::System.Func<global::System.IO.Stream, global::Aspose.Gis.VectorLayer> GeoJsonLoader;

        public static global::System.Func<global::System.IO.Stream, global::Aspose.Gis.VectorLayer> GdbLoader;

        public static global::System.Func<global::System.IO.Stream, global::Aspose.Gis.VectorLayer> GpxLoader;

        public static global::System.Func<global::System.IO.Stream, global::Aspose.Gis.VectorLayer> ShpLoader;

        public static global::System.Func<global::System.IO.Stream, global::Aspose.Gis.VectorLayer> OsmLoader;

        /// <summary>
        /// The seven driver-factory fields start null and are filled on first use by
        /// LoadVectorLayer, again bound to methods of Instance.
        /// </summary>
        public static global::System.Func<global::Aspose.Gis.FileDriver> KmlDriverFactory;

        public static global::System.Func<global::Aspose.Gis.FileDriver> TopoJsonDriverFactory;

        public static global::System.Func<global::Aspose.Gis.FileDriver> GeoJsonDriverFactory;

        public static global::System.Func<global::Aspose.Gis.FileDriver> GdbDriverFactory;

        public static global::System.Func<global::Aspose.Gis.FileDriver> GpxDriverFactory;

        public static global::System.Func<global::Aspose.Gis.FileDriver> ShpDriverFactory;

        public static global::System.Func<global::Aspose.Gis.FileDriver> OsmDriverFactory;

        /// <summary>
        /// Created once at type initialization. It is the only object the cached delegates are
        /// bound to.
        /// </summary>
        public static readonly global::LoaderFactory2.DelegateCache Instance = new global::LoaderFactory2.DelegateCache();
    }

    private sealed partial class DriverOptionsHolder
    {
        /// <summary>
        /// Set from the caller's driverOptions before the GML delegate is built, with one holder
        /// per LoadVectorLayerWithOptions call.
        /// </summary>
        public global::Aspose.Gis.DriverOptions Options;
    }
}
