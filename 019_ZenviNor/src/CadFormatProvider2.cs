/*
 * Describes the CAD drawing provider: the one product edition it belongs to, the drawing and
 * template formats it lists, the probe loader it hands out, and a format detector. Detection
 * combines two independent checks: an extension test on the underlying file, and a version string
 * read from the stream header. It then rewinds the stream so later readers start at byte zero.
 * Each known version string maps to a drawing format, or to its template twin when the file has
 * the template extension; anything else goes to the base detector.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;

internal sealed class CadFormatProvider2 : FormatLoaderBase
{
    /// <summary>
    /// Returns a one-element array, so this provider belongs only to the combined DXF/DWG/DWT
    /// edition.
    /// </summary>
    public override ProductEdition[] GetSegments()
    {
        return new ProductEdition[1]
        {
            ProductEdition.Core_DXF_DWG_DWT
        };
    }

    /// <summary>
    /// A new list is built on each call, so a caller may change it without affecting other callers.
    /// </summary>
    public override List<FileFormat> GetFormats()
    {
        return new List<FileFormat>
        {
            FileFormat.CadR9,
            FileFormat.CadR010,
            FileFormat.CadR011_012,
            FileFormat.CadR013,
            FileFormat.CadR013c3,
            FileFormat.CadR014,
            FileFormat.CadR2000,
            FileFormat.CadR2004,
            FileFormat.CadR2007,
            FileFormat.CadR2010,
            FileFormat.CadR2013,
            FileFormat.CadR2018,
            FileFormat.DwtCadR9,
            FileFormat.DwtCadR010,
            FileFormat.DwtCadR011_012,
            FileFormat.DwtCadR013,
            FileFormat.DwtCadR014,
            FileFormat.DwtCadR2000,
            FileFormat.DwtCadR2004,
            FileFormat.DwtCadR2007,
            FileFormat.DwtCadR2010,
            FileFormat.DwtCadR2013,
            FileFormat.DwtCadR2018
        };
    }

    /// <summary>
    /// Hands out a new loader instance on every call.
    /// </summary>
    public override IImageLoader2 GetProbe()
    {
        return new CadLoader();
    }

    public override FileFormat DetectFormat(Stream stream)
    {
        // The template check looks only at the file name extension, never at content, so a
        // template stream with no file name is detected as a plain drawing.
        bool isDwtFile = CadFormatProvider2.IsTemplateFile(stream);
        DwgHeaderLoader cadHeaderDetector = new DwgHeaderLoader(stream, null);
        // If the header load fails, the empty string matches no case below and detection falls
        // through to the base class.
        string text = cadHeaderDetector.TryLoad() ? cadHeaderDetector.GetVersionStore().bffx() : string.Empty;
        // Rewinds after the header probe and before any return, so both the base detector and
        // later loaders read from the start.
        stream.Seek(0L, System.IO.SeekOrigin.Begin);
        // Every case returns the template variant when isDwtFile is true; for example, a header
        // giving ".15" on plan.dwt yields DwtCadR2007, while the same header on plan.dwg yields
        // CadR2007.
        switch (text)
        {
            case ".1.1":
                if (!isDwtFile)
                {
                    return FileFormat.CadR1_1;
                }

                return FileFormat.DwtCadR1_1;
            case ".1.2":
                if (!isDwtFile)
                {
                    return FileFormat.CadR1_2;
                }

                return FileFormat.DwtCadR1_2;
            case ".1.4":
                if (!isDwtFile)
                {
                    return FileFormat.CadR1_4;
                }

                return FileFormat.DwtCadR1_4;
            case ".2.0":
                if (!isDwtFile)
                {
                    return FileFormat.CadR2_0;
                }

                return FileFormat.DwtCadR2_0;
            case ".2.1":
                if (!isDwtFile)
                {
                    return FileFormat.CadR2_10;
                }

                return FileFormat.DwtCadR2_10;
            case ".2.10":
                if (!isDwtFile)
                {
                    return FileFormat.CadR2_21;
                }

                return FileFormat.DwtCadR2_21;
            case ".2.11":
                if (!isDwtFile)
                {
                    return FileFormat.CadR2_22;
                }

                return FileFormat.DwtCadR2_22;
            case ".2.5":
                if (!isDwtFile)
                {
                    return FileFormat.CadR2_5;
                }

                return FileFormat.DwtCadR2_5;
            case ".2.6":
                if (!isDwtFile)
                {
                    return FileFormat.CadR2_6;
                }

                return FileFormat.DwtCadR2_6;
            case ".20":
                if (!isDwtFile)
                {
                    return FileFormat.CadR9;
                }

                return FileFormat.DwtCadR9;
            case ".30":
                if (!isDwtFile)
                {
                    return FileFormat.CadR010;
                }

                return FileFormat.DwtCadR010;
            case ".40":
                if (!isDwtFile)
                {
                    return FileFormat.CadR011_012;
                }

                return FileFormat.DwtCadR011_012;
            case ".50":
                if (!isDwtFile)
                {
                    return FileFormat.CadR013;
                }

                return FileFormat.DwtCadR013;
            case ".60":
                if (!isDwtFile)
                {
                    return FileFormat.CadR014;
                }

                return FileFormat.DwtCadR014;
            case ".12":
                if (!isDwtFile)
                {
                    return FileFormat.CadR2000;
                }

                return FileFormat.DwtCadR2000;
            case ".14":
                if (!isDwtFile)
                {
                    return FileFormat.CadR2004;
                }

                return FileFormat.DwtCadR2004;
            case ".15":
                if (!isDwtFile)
                {
                    return FileFormat.CadR2007;
                }

                return FileFormat.DwtCadR2007;
            case ".16":
                if (!isDwtFile)
                {
                    return FileFormat.CadR2010;
                }

                return FileFormat.DwtCadR2010;
            case ".17":
                if (!isDwtFile)
                {
                    return FileFormat.CadR2013;
                }

                return FileFormat.DwtCadR2013;
            case ".18":
                if (!isDwtFile)
                {
                    return FileFormat.CadR2018;
                }

                return FileFormat.DwtCadR2018;
            // Two further version strings from the resource table are treated the same as ".2.11".
            case string otherText when otherText == ResourceStrings2.GetString(-923298522)
                || otherText == ResourceStrings2.GetString(-923298477):
                if (!isDwtFile)
                {
                    return FileFormat.CadR2_22;
                }

                return FileFormat.DwtCadR2_22;
        }

        return base.DetectFormat(stream);
    }

    /// <summary>
    /// Finds a file name either on a FileStream directly or on the inner stream of a SharedStream;
    /// any other stream kind, or a shared stream wrapping a non-file stream, yields false.
    /// </summary>
    private static bool IsTemplateFile(Stream stream)
    {
        FileStream fileStream = null;
        if (stream is FileStream)
        {
            fileStream = (FileStream)stream;
        }

        if (stream is SharedStream)
        {
            fileStream = ((SharedStream)stream).GetInnerStream() as FileStream;
        }

        if (fileStream == null || fileStream.Name == null)
        {
            return false;
        }

        // The name is lowercased first, so .DWT and .Dwt also count as templates.
        return Path.GetExtension(fileStream.Name).ToLower() == ".dwt";
    }
}
