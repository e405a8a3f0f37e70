/*
 * Matches files and indexed document names when the name ends with any listed extension, and
 * writes and reads that list for storage. Accept and Read use the same order: the count, then each
 * string as UTF-16.
 */
using System.Globalization;
using System.IO;
using GalnoRas.Search.Options;

internal sealed class ExtensionsFilter : DocumentFilter, ISearchDocumentFilter
{
    private readonly string[] extensions;

    public ExtensionsFilter(string[] pExtensions)
    {
        extensions = pExtensions;
    }

    internal ExtensionsFilter(Stream pStream)
    {
        extensions = BinarySerializer.ReadStrings(pStream);
    }

    internal override FileFilterKind GetFilterType()
    {
        return FileFilterKind.FileExtensionFilter;
    }

    /// <summary>
    /// The match is a case-insensitive suffix test with invariant culture. An entry without a dot
    /// matches any name ending in those letters.
    /// </summary>
    internal override bool MatchesFile(FileInfo pFileInfo)
    {
        for (int i = 0; i < extensions.Length; i++)
            if (pFileInfo.FullName.EndsWith(extensions[i], true, CultureInfo.InvariantCulture))
                return true;

        return false;
    }

    internal override bool MatchesDocument(SearchIndex4 pIndex, string pFileName)
    {
        for (int i = 0; i < extensions.Length; i++)
            if (pFileName.EndsWith(extensions[i], true, CultureInfo.InvariantCulture))
                return true;

        return false;
    }

    /// <summary>
    /// The leading byte comes before the count, and Read starts at the count.
    /// </summary>
    internal override void Accept(BinaryStreamCodec pWriter)
    {
        pWriter.WriteByte((byte)11);
        pWriter.WriteInt32(extensions.Length);
        for (int i = 0; i < extensions.Length; i++)
            pWriter.WriteUtf16String(extensions[i]);
    }

    internal override void Save(Stream pStream)
    {
        BinarySerializer.WriteVarInt((int)GetFilterType(), pStream);
        BinarySerializer.Write(extensions, pStream);
    }

    internal static DocumentFilter Read(DocumentFilterReader pData)
    {
        int count = pData.GetCodec().ReadInt32();
        string[] res = new string[count];
        for (int i = 0; i < count; i++)
            res[i] = pData.GetCodec().ReadUtf16String();
        return new ExtensionsFilter(res);
    }

    /// <summary>
    /// Equal only when both lists hold the same strings in the same order with the same case.
    /// </summary>
    internal override bool IsEquivalentTo(DocumentFilter o)
    {
        if (!(o is ExtensionsFilter))
            return false;
        ExtensionsFilter other = (ExtensionsFilter)o;
        if (extensions.Length != other.extensions.Length)
            return false;
        for (int i = 0; i < extensions.Length; i++)
            if (extensions[i] != other.extensions[i])
                return false;
        return true;
    }

    /// <summary>
    /// Extensions are joined with ", ". For example, [".a", ".b"] gives "(File extensions: .a,
    /// .b)".
    /// </summary>
    public override string ToString()
    {
        string text = extensions[0];
        if (extensions.Length > 1)
            for (int i = 1; i < extensions.Length; i++)
                text += ", " + extensions[i];
        return "(File extensions: " + text + ")";
    }
}
