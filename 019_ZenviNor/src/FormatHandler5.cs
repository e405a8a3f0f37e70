/*
 * Describes DXF support tied to one CAD file format: one product edition, a fixed list of DXF
 * formats, and a loader built from the stored format. DetectFormat reads a version value from the
 * stream and rewinds it. It then hashes the value to pick a candidate format, which is returned
 * only when the value also equals the matching resource string. Anything else goes to the base
 * class detection.
 */
using System.Collections.Generic;
using System.IO;

using ZenviNor;

internal sealed class FormatHandler5 : FormatLoaderBase
{
    /// <summary>
    /// Passed unchanged to every loader GetProbe creates.
    /// </summary>
    private readonly ZenviNor.FileFormats.Cad.CadConsts.CadFileFormat _cadFileFormat;

    public FormatHandler5(ZenviNor.FileFormats.Cad.CadConsts.CadFileFormat cadFileFormat)
    {
        _cadFileFormat = cadFileFormat;
    }

    public override ProductEdition[] GetSegments()
    {
        return new[] { ProductEdition.Core_DXF_DWG_DWT };
    }

    /// <summary>
    /// A new list on every call, so a caller changing it affects no one else.
    /// </summary>
    public override List<FileFormat> GetFormats()
    {
        return new List<FileFormat>
        {
            FileFormat.DXFCadR11,
            FileFormat.DXFCadR13,
            FileFormat.DXFCadR14,
            FileFormat.DXFCadR2000,
            FileFormat.DXFCadR2004,
            FileFormat.DXFCadR2007,
            FileFormat.DXFCadR2010,
            FileFormat.DXFCadR2013
        };
    }

    public override IImageLoader2 GetProbe()
    {
        return new EldeTixLoader4(_cadFileFormat);
    }

    public override FileFormat DetectFormat(Stream stream)
    {
        // The value is read with default code page settings.
        string versionString = CadFormatDetector.FindValueInCadFile(stream, new CodePageSettings());
        // The stream must be seekable, since Seek throws otherwise; rewinding leaves it at the
        // start for whatever reads it next, including the base detection.
        stream.Seek(0, SeekOrigin.Begin);
        uint versionCode = FnvHasher.ComputeHash(versionString);

        // The hash only narrows the choice; each case still compares the full string, because
        // different strings can share a hash.
        switch (versionCode)
        {
            case 2396259717u:
                if (versionString == ResourceStrings2.GetString(-923298417)) return FileFormat.DXFCadR010;
                break;
            case 1760514948u:
                if (versionString == ResourceStrings2.GetString(-923298413)) return FileFormat.DXFCadR012;
                break;
            case 2025561386u:
                if (versionString == ResourceStrings2.GetString(-923298457)) return FileFormat.DXFCadR014;
                break;
            case 1589490387u:
                if (versionString == ResourceStrings2.GetString(-923298454)) return FileFormat.DXFCadR015;
                break;
            case 2464196456u:
                if (versionString == ResourceStrings2.GetString(-923298435)) return FileFormat.DXFCadR021;
                break;
            case 65541392u:
                if (versionString == ResourceStrings2.GetString(-923298496)) return FileFormat.DXFCadR0221;
                break;
            case 115874249u:
                if (versionString == ResourceStrings2.GetString(-923298522)) return FileFormat.DXFCadR0222;
                break;
            // A second version string maps to the same format as the case above.
            case 2798173103u:
                if (versionString == ResourceStrings2.GetString(-923298477)) return FileFormat.DXFCadR0222;
                break;
            case 2814950722u:
                if (versionString == ResourceStrings2.GetString(-923298519)) return FileFormat.DXFCadR025;
                break;
            case 2831728341u:
                if (versionString == ResourceStrings2.GetString(-923298500)) return FileFormat.DXFCadR026;
                break;
            case 2714285008u:
                if (versionString == ResourceStrings2.GetString(-923298545)) return FileFormat.DXFCadR9;
                break;
            case 2747840246u:
                if (versionString == ResourceStrings2.GetString(-923298542)) return FileFormat.DXFCadR10;
                break;
            case 2932394055u:
                if (versionString == ResourceStrings2.GetString(-923302077)) return FileFormat.DXFCadR11;
                break;
            case 2848653055u:
                if (versionString == ResourceStrings2.GetString(-923302609)) return FileFormat.DXFCadR13;
                break;
            case 2815097817u:
                if (versionString == ResourceStrings2.GetString(-923302588)) return FileFormat.DXFCadR14;
                break;
            case 2798320198u:
                if (versionString == ResourceStrings2.GetString(-923302297)) return FileFormat.DXFCadR2000;
                break;
            case 3016429245u:
                if (versionString == ResourceStrings2.GetString(-923302294)) return FileFormat.DXFCadR2004;
                break;
            case 2999798721u:
                if (versionString == ResourceStrings2.GetString(-923302275)) return FileFormat.DXFCadR2007;
                break;
            case 3050131578u:
                if (versionString == ResourceStrings2.GetString(-923302336)) return FileFormat.DXFCadR2010;
                break;
            case 3033353959u:
                if (versionString == ResourceStrings2.GetString(-923302317)) return FileFormat.DXFCadR2013;
                break;
        }
        // Reached when no hash case matches or the string comparison fails; a null value hashes to
        // 0, which no case uses, so it ends here too.
        return base.DetectFormat(stream);
    }
}
