/*
 * Works out a document's broad type (Pdf, Words, Cells, Slides, Images, Diagram, Html, Email) or
 * its exact file type. For a FileStream, the file name or extension is tried first. If that gives
 * Undefined or Unknown, the stream is probed by FileFormatDetector with the document's password,
 * and the detected DocumentFormat2 is mapped. Lookup tables are built on each call and scanned
 * linearly, returning the first match. CopyStream is a separate helper that copies a stream in 16
 * KB chunks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using GalnoRas.Annotation;
using GalnoRas.Annotation.Models;

internal static class DocumentTypeDetector
{
    /// <summary>
    /// Name-based detection runs first because it reads no content. A non-file stream, or a file
    /// name that maps to Undefined, falls through to content detection.
    /// </summary>
    internal static DocumentType DetectDocumentType(Document document)
    {
        if (document.Stream is FileStream fileStream)
        {
            DocumentType documentType = DetectDocumentType(FileType.FromFileNameOrExtension(fileStream.Name));
            if (documentType != DocumentType.Undefined)
            {
                return documentType;
            }
        }
        // A detected format that belongs to no group still ends as Undefined.
        return DetectDocumentType(DetectFormat(document.Stream, document.Password));
    }

    /// <summary>
    /// List keys compare by reference, so the dictionary cannot be indexed by file type. The loop
    /// instead asks each list whether it contains fileType. Each type appears in at most one list,
    /// so scan order does not change the result. Example: FileType.Rtf sits in the second list, so
    /// Words is returned. FileType.Unknown gives Undefined.
    /// </summary>
    internal static DocumentType DetectDocumentType(FileType fileType)
    {
        Dictionary<List<FileType>, DocumentType> groups = new Dictionary<List<FileType>, DocumentType>
        {
            { new List<FileType> { FileType.Pdf }, DocumentType.Pdf },
            { new List<FileType> { FileType.Doc, FileType.Docx, FileType.Odt, FileType.Docm, FileType.Dot, FileType.Dotm, FileType.Dotx, FileType.Rtf }, DocumentType.Words },
            { new List<FileType> { FileType.Xls, FileType.Xlsx, FileType.Xlsm, FileType.Xlsb, FileType.Ods }, DocumentType.Cells },
            { new List<FileType> { FileType.Ppt, FileType.Pptx, FileType.Odp, FileType.Pps, FileType.Ppsx }, DocumentType.Slides },
            { new List<FileType> { FileType.Dwg, FileType.Dxf, FileType.Png, FileType.Tiff, FileType.Tif, FileType.Jpeg, FileType.Jpg, FileType.Bmp }, DocumentType.Images },
            { new List<FileType> { FileType.Vsdx, FileType.Vsd, FileType.Vsdm, FileType.Vss, FileType.Vssx, FileType.Vsx, FileType.Vst, FileType.Vstm }, DocumentType.Diagram },
            { new List<FileType> { FileType.Html, FileType.Htm }, DocumentType.Html },
            { new List<FileType> { FileType.Eml, FileType.Emlx }, DocumentType.Email }
        };
        foreach (List<FileType> group in groups.Keys)
        {
            if (!group.Contains(fileType))
            {
                continue;
            }
            DocumentType documentType = groups[group];
            return documentType;
        }
        return DocumentType.Undefined;
    }

    /// <summary>
    /// Both Document-based detectors call this when name-based detection fails. The stream is
    /// passed along without being rewound here.
    /// </summary>
    internal static DocumentFormat2 DetectFormat(Stream stream, string password)
    {
        StreamSource source = new StreamSource(stream);
        IPathResolver detector = new FileFormatDetector();
        return detector.DetectWithPassword(source, password);
    }

    /// <summary>
    /// Follows the same two-step order as DetectDocumentType(Document). A FileStream name that
    /// resolves to a known FileType wins; otherwise the content-detected format is mapped through
    /// the table below.
    /// </summary>
    internal static FileType DetectFileType(Document document)
    {
        if (document.Stream is FileStream fileStream)
        {
            FileType fileType = FileType.FromFileNameOrExtension(fileStream.Name);
            if (fileType != FileType.Unknown)
            {
                return fileType;
            }
        }
        DocumentFormat2 format = DetectFormat(document.Stream, document.Password);
        // Several formats collapse into one file type: Xls2003 becomes Xls and Html5 becomes Html.
        // Formats missing from this table, such as Txt, Csv or Gif, yield Unknown, even though
        // DetectDocumentType(DocumentFormat2) places them in groups.
        Dictionary<DocumentFormat2, FileType> fileTypes = new Dictionary<DocumentFormat2, FileType>
        {
            { DocumentFormat2.Pdf, FileType.Pdf },
            { DocumentFormat2.Doc, FileType.Doc },
            { DocumentFormat2.Docm, FileType.Docm },
            { DocumentFormat2.Docx, FileType.Docx },
            { DocumentFormat2.Dot, FileType.Dot },
            { DocumentFormat2.Dotm, FileType.Dotm },
            { DocumentFormat2.Dotx, FileType.Dotx },
            { DocumentFormat2.Rtf, FileType.Rtf },
            { DocumentFormat2.Odt, FileType.Odt },
            { DocumentFormat2.Xls, FileType.Xls },
            { DocumentFormat2.Xlsx, FileType.Xlsx },
            { DocumentFormat2.Xlsm, FileType.Xlsm },
            { DocumentFormat2.Xlsb, FileType.Xlsb },
            { DocumentFormat2.Ods, FileType.Ods },
            { DocumentFormat2.Xls2003, FileType.Xls },
            { DocumentFormat2.Ppt, FileType.Ppt },
            { DocumentFormat2.Pps, FileType.Pps },
            { DocumentFormat2.Pptx, FileType.Pptx },
            { DocumentFormat2.Ppsx, FileType.Ppsx },
            { DocumentFormat2.Odp, FileType.Odp },
            { DocumentFormat2.Dwg, FileType.Dwg },
            { DocumentFormat2.Dxf, FileType.Dxf },
            { DocumentFormat2.Png, FileType.Png },
            { DocumentFormat2.Tiff, FileType.Tiff },
            { DocumentFormat2.Tif, FileType.Tif },
            { DocumentFormat2.Jpeg, FileType.Jpeg },
            { DocumentFormat2.Jpg, FileType.Jpg },
            { DocumentFormat2.Bmp, FileType.Bmp },
            { DocumentFormat2.Vsdx, FileType.Vsdx },
            { DocumentFormat2.Vsd, FileType.Vsd },
            { DocumentFormat2.Vsdm, FileType.Vsdm },
            { DocumentFormat2.Vss, FileType.Vss },
            { DocumentFormat2.Vssx, FileType.Vssx },
            { DocumentFormat2.Vsx, FileType.Vsx },
            { DocumentFormat2.Vst, FileType.Vst },
            { DocumentFormat2.Vstm, FileType.Vstm },
            { DocumentFormat2.Html, FileType.Html },
            { DocumentFormat2.Html5, FileType.Html },
            { DocumentFormat2.Htm, FileType.Htm },
            { DocumentFormat2.Eml, FileType.Eml },
            { DocumentFormat2.Emlx, FileType.Emlx }
        };
        // A linear scan with Equals. Keys are distinct, so it returns the same entry a direct
        // index lookup would.
        foreach (DocumentFormat2 key in fileTypes.Keys)
        {
            if (!key.Equals(format))
            {
                continue;
            }
            FileType fileType = fileTypes[key];
            return fileType;
        }
        return FileType.Unknown;
    }

    /// <summary>
    /// Covers more formats than the FileType overload, for example Txt, Ott, Csv, Pptm, Potx, Djvu,
    /// Gif, Vssm and Vstx. Content detection can therefore classify files whose names gave no type.
    /// Example: a stream detected as Csv returns Cells. The lists are disjoint, so the first match
    /// is the only match.
    /// </summary>
    internal static DocumentType DetectDocumentType(DocumentFormat2 format)
    {
        Dictionary<List<DocumentFormat2>, DocumentType> groups = new Dictionary<List<DocumentFormat2>, DocumentType>
        {
            { new List<DocumentFormat2> { DocumentFormat2.Pdf }, DocumentType.Pdf },
            { new List<DocumentFormat2> { DocumentFormat2.Doc, DocumentFormat2.Docm, DocumentFormat2.Docx, DocumentFormat2.Dot, DocumentFormat2.Dotm, DocumentFormat2.Dotx, DocumentFormat2.Rtf, DocumentFormat2.Txt, DocumentFormat2.Odt, DocumentFormat2.Ott }, DocumentType.Words },
            { new List<DocumentFormat2> { DocumentFormat2.Xls, DocumentFormat2.Xlsx, DocumentFormat2.Xlsm, DocumentFormat2.Xlsb, DocumentFormat2.Csv, DocumentFormat2.Ods, DocumentFormat2.Xls2003 }, DocumentType.Cells },
            { new List<DocumentFormat2> { DocumentFormat2.Ppt, DocumentFormat2.Pps, DocumentFormat2.Pptx, DocumentFormat2.Ppsx, DocumentFormat2.Pptm, DocumentFormat2.Potx, DocumentFormat2.Potm, DocumentFormat2.Ppsm, DocumentFormat2.Odp, DocumentFormat2.Otp }, DocumentType.Slides },
            { new List<DocumentFormat2> { DocumentFormat2.Dwg, DocumentFormat2.Dwt, DocumentFormat2.Dxf, DocumentFormat2.Djvu, DocumentFormat2.Png, DocumentFormat2.Tiff, DocumentFormat2.Tif, DocumentFormat2.Jpeg, DocumentFormat2.Jpg, DocumentFormat2.Gif, DocumentFormat2.Bmp }, DocumentType.Images },
            { new List<DocumentFormat2> { DocumentFormat2.Vsdx, DocumentFormat2.Vsd, DocumentFormat2.Vsdm, DocumentFormat2.Vss, DocumentFormat2.Vssm, DocumentFormat2.Vssx, DocumentFormat2.Vsx, DocumentFormat2.Vst, DocumentFormat2.Vstx, DocumentFormat2.Vstm }, DocumentType.Diagram },
            { new List<DocumentFormat2> { DocumentFormat2.Html, DocumentFormat2.Html5, DocumentFormat2.Htm }, DocumentType.Html },
            { new List<DocumentFormat2> { DocumentFormat2.Eml, DocumentFormat2.Emlx }, DocumentType.Email }
        };
        foreach (List<DocumentFormat2> group in groups.Keys)
        {
            if (!group.Contains(format))
            {
                continue;
            }
            DocumentType documentType = groups[group];
            return documentType;
        }
        return DocumentType.Undefined;
    }

    /// <summary>
    /// Copies until Read returns 0. Read may return fewer than 16384 bytes, so each pass writes
    /// only the bytes just read. Neither stream is rewound or closed here.
    /// </summary>
    public static void CopyStream(Stream source, Stream destination)
    {
        byte[] buffer = new byte[16384];
        int read;
        do
        {
            read = source.Read(buffer, 0, buffer.Length);
            // On the final pass read is 0, so this writes nothing before the loop ends.
            destination.Write(buffer, 0, read);
        } while (read > 0);
    }
}
