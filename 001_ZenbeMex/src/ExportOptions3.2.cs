/*
 * Holds export settings as plain fields that callers read and write directly; wordVersion starts
 * at Word2019, and every other field starts at its type's default.
 */
using ZenbeMex.Loading;
using ZenbeMex.Settings;

internal sealed class ExportOptions3
{
    internal MsWordVersion wordVersion = MsWordVersion.Word2019;

    internal bool extraFlag1;

    internal bool exportFrames;

    internal HtmlControlType controlType;

    internal bool extraFlag2;

    internal bool embedImages;

    internal string imageFolder;

    internal bool extraFlag3;

    internal bool useBookmarkLinks;

    internal bool exportHiddenText;

    internal bool extraFlag4;

    internal bool writeBom;

    internal IStringCheck resolver;
}
