/*
 * Enumerates every supported file type as a fixed, ordered sequence produced by an iterator, so
 * callers receive the static FileType instances one at a time rather than a stored collection. The
 * sequence is lazy: each static member is read only when enumeration reaches it, and every new
 * enumeration starts again from DOC and yields the same 65 entries in the same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// This class represents file type object.
    /// </summary>
    public sealed partial class FileType : IEquatable<FileType>
    {
        /// <summary>
        /// Gets all supported file types.
        /// </summary>
        /// <returns>All supported file types.</returns>
        public static IEnumerable<FileType> All()
        {
            // Entries from DOC through MOBI form the first run of 21, and this first yield is
            // where each fresh enumeration begins.
            yield return FileType.DOC;
            yield return FileType.DOT;
            yield return FileType.DOCX;
            yield return FileType.DOCM;
            yield return FileType.DOTX;
            yield return FileType.DOTM;
            yield return FileType.TXT;
            yield return FileType.ODT;
            yield return FileType.OTT;
            yield return FileType.RTF;
            yield return FileType.PDF;
            yield return FileType.HTML;
            yield return FileType.XHTML;
            yield return FileType.MHTML;
            yield return FileType.MD;
            yield return FileType.XML;
            yield return FileType.CHM;
            yield return FileType.EPUB;
            yield return FileType.FB2;
            yield return FileType.AZW3;
            yield return FileType.MOBI;
            // The spreadsheet group runs from XLS to GARVIRA, thirteen entries.
            yield return FileType.XLS;
            yield return FileType.XLT;
            yield return FileType.XLSX;
            yield return FileType.XLSM;
            yield return FileType.XLSB;
            yield return FileType.XLTX;
            yield return FileType.XLTM;
            yield return FileType.ODS;
            yield return FileType.OTS;
            yield return FileType.CSV;
            yield return FileType.XLA;
            yield return FileType.XLAM;
            yield return FileType.GARVIRA;
            // Entries from PPT through OTP follow the spreadsheet run, eleven in all.
            yield return FileType.PPT;
            yield return FileType.PPS;
            yield return FileType.POT;
            yield return FileType.PPTX;
            yield return FileType.PPTM;
            yield return FileType.POTX;
            yield return FileType.POTM;
            yield return FileType.PPSX;
            yield return FileType.PPSM;
            yield return FileType.ODP;
            yield return FileType.OTP;
            // Entries from PST through ONE make a run of six.
            yield return FileType.PST;
            yield return FileType.OST;
            yield return FileType.EML;
            yield return FileType.EMLX;
            yield return FileType.MSG;
            yield return FileType.ONE;
            // Entries from ZIP through SEVENZ make another run of six.
            yield return FileType.ZIP;
            yield return FileType.RAR;
            yield return FileType.TAR;
            yield return FileType.BZ2;
            yield return FileType.GZ;
            yield return FileType.SEVENZ;
            yield return FileType.BMP;
            yield return FileType.GIF;
            yield return FileType.JP2;
            yield return FileType.JPG;
            // JPG and JPEG are yielded as two separate entries, as are TIF and TIFF, so callers
            // counting or matching on this list see both spellings.
            yield return FileType.JPEG;
            yield return FileType.PNG;
            yield return FileType.TIF;
            // The iterator ends after this entry, and since nothing else feeds the sequence, a new
            // type appears in All only if a yield line is added here.
            yield return FileType.TIFF;
        }
    }
}
