/*
 * Chooses an IFileInfoProvider for a file type. A static table maps each supported FileType to a
 * factory method, and CreateHandler invokes the matching factory with that same type. Types not in
 * the table fall back to FileInfoProvider3. Each call creates a new provider instance. The
 * factories differ only in which provider class they construct, grouped by format family:
 * archives, spreadsheets, notes, PDF, presentations, project files and word-processing formats.
 */
using System;
using System.Collections.Generic;

using FileType = GalnoRas.Viewer.FileType;

internal static class FileHandlerRegistry
{
    /// <summary>
    /// The table is built once, when the class is first used. A duplicated key in this initializer
    /// would throw during type initialization and break every use of the class. To support a new
    /// type, add an entry that points at its family's factory; one factory serves many types
    /// because it passes the type into the provider it creates.
    /// </summary>
    private static readonly Dictionary<FileType, Func<FileType, IFileInfoProvider>> s_FileTypeLoaders = new Dictionary<FileType, Func<FileType, IFileInfoProvider>>
    {
        { FileType.ZIP, CreateArchiveProvider },
        { FileType.TAR, CreateArchiveProvider },
        { FileType.XZ, CreateArchiveProvider },
        { FileType.TXZ, CreateArchiveProvider },
        { FileType.TARXZ, CreateArchiveProvider },
        { FileType.TGZ, CreateArchiveProvider },
        { FileType.TARGZ, CreateArchiveProvider },
        { FileType.BZ2, CreateArchiveProvider },
        { FileType.RAR, CreateArchiveProvider },
        { FileType.GZ, CreateArchiveProvider },
        { FileType.GZIP, CreateArchiveProvider },
        { FileType.SevenZip, CreateArchiveProvider },
        { FileType.CPIO, CreateArchiveProvider },
        { FileType.XLS, CreateSpreadsheetProvider },
        { FileType.XLSX, CreateSpreadsheetProvider },
        { FileType.XLSM, CreateSpreadsheetProvider },
        { FileType.XLSB, CreateSpreadsheetProvider },
        { FileType.Excel2003XML, CreateSpreadsheetProvider },
        { FileType.ODS, CreateSpreadsheetProvider },
        { FileType.OTS, CreateSpreadsheetProvider },
        { FileType.XLTX, CreateSpreadsheetProvider },
        { FileType.XLTM, CreateSpreadsheetProvider },
        { FileType.XLT, CreateSpreadsheetProvider },
        { FileType.XLAM, CreateSpreadsheetProvider },
        { FileType.FODS, CreateSpreadsheetProvider },
        { FileType.SXC, CreateSpreadsheetProvider },
        { FileType.NUMBERS, CreateSpreadsheetProvider },
        { FileType.ONE, CreateNoteProvider },
        { FileType.PDF, CreatePdfProvider },
        { FileType.PPT, CreatePresentationProvider },
        { FileType.PPS, CreatePresentationProvider },
        { FileType.PPTX, CreatePresentationProvider },
        { FileType.PPSX, CreatePresentationProvider },
        { FileType.ODP, CreatePresentationProvider },
        { FileType.FODP, CreatePresentationProvider },
        { FileType.OTP, CreatePresentationProvider },
        { FileType.POT, CreatePresentationProvider },
        { FileType.POTX, CreatePresentationProvider },
        { FileType.POTM, CreatePresentationProvider },
        { FileType.PPTM, CreatePresentationProvider },
        { FileType.PPSM, CreatePresentationProvider },
        { FileType.MPT, CreateProjectProvider },
        { FileType.MPP, CreateProjectProvider },
        { FileType.MPX, CreateProjectProvider },
        { FileType.DOC, CreateWordProcessingProvider },
        { FileType.DOCM, CreateWordProcessingProvider },
        { FileType.DOCX, CreateWordProcessingProvider },
        { FileType.DOT, CreateWordProcessingProvider },
        { FileType.DOTM, CreateWordProcessingProvider },
        { FileType.DOTX, CreateWordProcessingProvider },
        { FileType.RTF, CreateWordProcessingProvider },
        { FileType.ODT, CreateWordProcessingProvider },
        { FileType.OTT, CreateWordProcessingProvider },
        { FileType.CHM, CreateWordProcessingProvider }
    };

    /// <summary>
    /// Serves the thirteen archive and compressed formats, from ZIP through CPIO.
    /// </summary>
    private static IFileInfoProvider CreateArchiveProvider(FileType fileType)
    {
        return new ArchiveFileInfoFactory(fileType);
    }

    /// <summary>
    /// Serves all spreadsheet formats, including template, add-in, flat OpenDocument and NUMBERS
    /// files.
    /// </summary>
    private static IFileInfoProvider CreateSpreadsheetProvider(FileType fileType)
    {
        return new FileDescriber(fileType);
    }

    /// <summary>
    /// Serves only FileType.ONE.
    /// </summary>
    private static IFileInfoProvider CreateNoteProvider(FileType fileType)
    {
        return new FileInfoProvider2(fileType);
    }

    /// <summary>
    /// Serves only FileType.PDF.
    /// </summary>
    private static IFileInfoProvider CreatePdfProvider(FileType fileType)
    {
        return new EncryptionFileInfoBuilder(fileType);
    }

    /// <summary>
    /// Serves the twelve presentation, slide show and template formats.
    /// </summary>
    private static IFileInfoProvider CreatePresentationProvider(FileType fileType)
    {
        return new FileInfoProvider(fileType);
    }

    private static IFileInfoProvider CreateProjectProvider(FileType fileType)
    {
        // Serves the three project formats MPT, MPP and MPX.
        return new PasswordFileInfoProvider(fileType);
    }

    private static IFileInfoProvider CreateWordProcessingProvider(FileType fileType)
    {
        // Serves word-processing documents and templates, RTF, and also CHM.
        return new FileInfoBuilder(fileType);
    }

    /// <summary>
    /// A type with no entry silently gets FileInfoProvider3 rather than an error, so a missing
    /// table entry shows up only as generic behaviour.
    /// </summary>
    public static IFileInfoProvider CreateHandler(FileType fileType)
    {
        if (s_FileTypeLoaders.ContainsKey(fileType))
        {
            return s_FileTypeLoaders[fileType].Invoke(fileType);
        }
        else
        {
            return new FileInfoProvider3(fileType);
        }
    }
}
