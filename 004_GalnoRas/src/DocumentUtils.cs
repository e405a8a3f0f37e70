/*
 * Joins the descriptions of selected metadata blocks into one space-separated string. Also opens a
 * PDF document, turning the PDF library's exceptions into this library's own exception types.
 */
using GalnoRas.Comparison.Common.Exceptions;
using GalnoRas.Comparison.Localization;
using System;
using System.Globalization;
using System.Text;
using System.Threading;
internal static class DocumentUtils
{
    internal static string CollapseSpaces(string value)
    {
        string text = value;
        // A single Replace pass leaves runs behind: four spaces become two, so the loop repeats
        // until no double space remains.
        while (text.IndexOf("  ", StringComparison.Ordinal) != -1)
        {
            text = text.Replace("  ", " ");
        }
        return text;
    }
    internal static bool ContainsIndex(int[] array, int index)
    {
        int[] array2 = array;
        int i = 0;
        while (i < array2.Length)
        {
            int num = array2[i];
            if (num == index)
            {
                return true;
            }
            i++;
        }
        return false;
    }
    internal static string JoinSelectedItems(int[] affectedRegions, System.Collections.Generic.List<IMetadataBlock> blocks)
    {
        return DocumentUtils.JoinItems(affectedRegions, blocks);
    }
    /// <summary>
    /// Blocks are visited in list order and kept when their position appears in indexes. Indexes
    /// {2, 0} therefore yield block 0 then block 2, while out-of-range or repeated indexes add
    /// nothing. Bell characters become spaces before collapsing, and one trailing space remains.
    /// </summary>
    internal static string JoinItems(int[] indexes, System.Collections.Generic.List<IMetadataBlock> blocks)
    {
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < blocks.Count; i++)
        {
            if (DocumentUtils.ContainsIndex(indexes, i))
            {
                stringBuilder.Append(blocks[i].Description());
                stringBuilder.Append(' ');
            }
        }
        return DocumentUtils.CollapseSpaces(stringBuilder.ToString().Replace('\a', ' '));
    }
    /// <summary>
    /// The specific catches must stay before the general one. A NullReferenceException from the PDF
    /// library is treated as a format error. A password failure becomes
    /// PasswordProtectedFileException when no password was given, and PdfPasswordException
    /// otherwise. Any other failure becomes an ArgumentException carrying the localized
    /// "INCORRECT.PASSWORD" text, with the culture falling back to en-US when the current one is
    /// unsupported.
    /// </summary>
    internal static DraneZo.Document LoadPdfDocument(GalnoRas.Comparison.Document document)
    {
        try
        {
            if (document.Password != null)
            {
                return new DraneZo.Document(document.Stream, document.Password);
            }
            return new DraneZo.Document(document.Stream);
        }
        catch (DraneZo.InvalidPdfFileFormatException)
        {
            throw new PdfFormatException();
        }
        catch (DraneZo.InvalidPasswordException)
        {
            if (document.Password == null)
            {
                throw new PasswordProtectedFileException();
            }
            throw new PdfPasswordException();
        }
        catch (NullReferenceException)
        {
            throw new PdfFormatException();
        }
        catch (Exception)
        {
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            if (!SupportedLocales.IsLocaleSupported(currentCulture))
            {
                LoggerHub.LogWarning("current culture is not supported, set default culture");
                currentCulture = new CultureInfo("en-US");
            }
            Localizer localizer = new Localizer();
            throw new ArgumentException(localizer.__ne06704c2bec16abf367d6eb6("INCORRECT.PASSWORD", currentCulture));
        }
    }
}
