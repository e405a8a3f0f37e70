/*
 * Maps a file extension to a content type string through a fixed table. ResolveContentType
 * normalizes its input by trimming spaces and line breaks and lower-casing it, then looks the
 * result up in ContentTypes. It returns one fallback string when the input is null or empty, or
 * when the key is absent from the table. Many extensions share one content type, so the table is
 * many-to-one. It is built once, when the class is first used, and every entry is text obtained
 * from StringTable.Lookup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Holds no state apart from the table, so callers need no instance and no setup before calling
/// ResolveContentType.
/// </summary>
internal static class ContentTypeMap
{
    /// <summary>
    /// Keys are compared with the dictionary's default comparer, which is case-sensitive, so an
    /// entry can only be hit if its key is stored in lower case, because ResolveContentType
    /// lower-cases its input before the lookup. The collection initializer calls Add for each pair,
    /// so two keys that resolve to the same text would throw while the class is being initialized,
    /// and every later use of the class would then fail. The field is readonly, but the dictionary
    /// itself can still be changed by code in the same assembly, and any change alters the result
    /// for all later callers.
    /// </summary>
    internal static readonly Dictionary<string, string> ContentTypes =
        new Dictionary<string, string>
        {
            { StringTable.Lookup(678705174), StringTable.Lookup(678705251) },
            { StringTable.Lookup(678705228), StringTable.Lookup(678705242) },
            { StringTable.Lookup(678707113), StringTable.Lookup(678705242) },
            { StringTable.Lookup(678707110), StringTable.Lookup(678707123) },
            { StringTable.Lookup(678707179), StringTable.Lookup(678707168) },
            { StringTable.Lookup(678707147), StringTable.Lookup(678707168) },
            { StringTable.Lookup(678707143), StringTable.Lookup(678707168) },
            { StringTable.Lookup(678707155), StringTable.Lookup(678707168) },
            { StringTable.Lookup(678706984), StringTable.Lookup(678707168) },
            { StringTable.Lookup(678706980), StringTable.Lookup(678707168) },
            { StringTable.Lookup(678706992), StringTable.Lookup(678706956) },
            { StringTable.Lookup(678706963), StringTable.Lookup(678707055) },
            { StringTable.Lookup(678707062), StringTable.Lookup(678707011) },
            { StringTable.Lookup(678707029), StringTable.Lookup(678707011) },
            { StringTable.Lookup(678706849), StringTable.Lookup(678707011) },
            { StringTable.Lookup(678706877), StringTable.Lookup(678707011) },
            { StringTable.Lookup(678706825), StringTable.Lookup(678707011) },
            { StringTable.Lookup(678706821), StringTable.Lookup(678707011) },
            { StringTable.Lookup(678706834), StringTable.Lookup(678707011) },
            { StringTable.Lookup(678706926), StringTable.Lookup(678706939) },
            { StringTable.Lookup(678706880), StringTable.Lookup(678706939) },
            { StringTable.Lookup(678706908), StringTable.Lookup(678706939) },
            { StringTable.Lookup(678706729), StringTable.Lookup(678706939) },
            { StringTable.Lookup(678706725), StringTable.Lookup(678706939) },
            { StringTable.Lookup(678706737), StringTable.Lookup(678706939) },
            { StringTable.Lookup(678706701), StringTable.Lookup(678706939) },
            { StringTable.Lookup(678706713), StringTable.Lookup(678706939) },
            { StringTable.Lookup(678706710), StringTable.Lookup(678706939) },
            { StringTable.Lookup(678706786), StringTable.Lookup(678706815) },
            { StringTable.Lookup(678706753), StringTable.Lookup(678706815) },
            { StringTable.Lookup(678706782), StringTable.Lookup(678706815) },
            { StringTable.Lookup(678706603), StringTable.Lookup(678706815) },
            { StringTable.Lookup(678706592), StringTable.Lookup(678706815) },
            { StringTable.Lookup(678706621), StringTable.Lookup(678706815) },
            { StringTable.Lookup(678706570), StringTable.Lookup(678706815) },
            { StringTable.Lookup(678706566), StringTable.Lookup(678706815) },
            { StringTable.Lookup(678706579), StringTable.Lookup(678706815) },
            { StringTable.Lookup(678706671), StringTable.Lookup(678706815) },
            { StringTable.Lookup(678706683), StringTable.Lookup(678706815) },
            { StringTable.Lookup(678706679), StringTable.Lookup(678706815) },
            { StringTable.Lookup(678706627), StringTable.Lookup(678706815) },
            { StringTable.Lookup(678706655), StringTable.Lookup(678706644) },
            { StringTable.Lookup(678706492), StringTable.Lookup(678706644) },
            { StringTable.Lookup(678706441), StringTable.Lookup(678706438) },
            { StringTable.Lookup(678706553), StringTable.Lookup(678706438) },
            { StringTable.Lookup(678706550), StringTable.Lookup(678706499) },
            { StringTable.Lookup(678706336), StringTable.Lookup(678706499) },
            { StringTable.Lookup(678706365), StringTable.Lookup(678706314) },
            { StringTable.Lookup(678706322), StringTable.Lookup(678706414) },
            { StringTable.Lookup(678706429), StringTable.Lookup(678706378) },
            { StringTable.Lookup(678706395), StringTable.Lookup(678706378) },
            { StringTable.Lookup(678706390), StringTable.Lookup(678706211) },
            { StringTable.Lookup(678706184), StringTable.Lookup(678706211) },
            { StringTable.Lookup(678706181), StringTable.Lookup(678706211) },
            { StringTable.Lookup(678706194), StringTable.Lookup(678706211) },
            { StringTable.Lookup(678706287), StringTable.Lookup(678706211) },
            { StringTable.Lookup(678706299), StringTable.Lookup(678706211) },
            { StringTable.Lookup(678706288), StringTable.Lookup(678706211) },
            { StringTable.Lookup(678706253), StringTable.Lookup(678706211) },
            { StringTable.Lookup(678706266), StringTable.Lookup(678706263) },
            { StringTable.Lookup(678704056), StringTable.Lookup(678704053) },
            { StringTable.Lookup(678704031), StringTable.Lookup(678704020) },
            { StringTable.Lookup(678704116), StringTable.Lookup(678704065) },
            { StringTable.Lookup(678703916), StringTable.Lookup(678703929) },
            { StringTable.Lookup(678677974), StringTable.Lookup(678703878) },
            { StringTable.Lookup(678703974), StringTable.Lookup(678703878) },
            { StringTable.Lookup(678703987), StringTable.Lookup(678703944) },
            { StringTable.Lookup(678703791), StringTable.Lookup(678703780) },
            { StringTable.Lookup(678703750), StringTable.Lookup(678703780) },
            { StringTable.Lookup(678703762), StringTable.Lookup(678703855) },
            { StringTable.Lookup(678703817), StringTable.Lookup(678703855) },
            { StringTable.Lookup(678703814), StringTable.Lookup(678703855) },
            { StringTable.Lookup(678703827), StringTable.Lookup(678703855) },
            { StringTable.Lookup(678703656), StringTable.Lookup(678703855) },
            { StringTable.Lookup(678703653), StringTable.Lookup(678703855) },
            { StringTable.Lookup(678703666), StringTable.Lookup(678703855) },
            { StringTable.Lookup(678703631), StringTable.Lookup(678703855) },
            { StringTable.Lookup(678703620), StringTable.Lookup(678703855) },
            { StringTable.Lookup(678703633), StringTable.Lookup(678703855) },
            { StringTable.Lookup(678703726), StringTable.Lookup(678703855) },
            { StringTable.Lookup(678684507), StringTable.Lookup(678703738) },
            { StringTable.Lookup(678684343), StringTable.Lookup(678703738) },
            { StringTable.Lookup(678684346), StringTable.Lookup(678703738) },
            { StringTable.Lookup(678684517), StringTable.Lookup(678703738) },
            { StringTable.Lookup(678684495), StringTable.Lookup(678703738) },
            { StringTable.Lookup(678682704), StringTable.Lookup(678703738) },
            { StringTable.Lookup(678703688), StringTable.Lookup(678703738) },
            { StringTable.Lookup(678703684), StringTable.Lookup(678703738) },
            { StringTable.Lookup(678664008), StringTable.Lookup(678703738) },
            { StringTable.Lookup(678703696), StringTable.Lookup(678703738) },
            { StringTable.Lookup(678703532), StringTable.Lookup(678703738) },
            { StringTable.Lookup(678703545), StringTable.Lookup(678703738) },
            { StringTable.Lookup(678703542), StringTable.Lookup(678703738) },
            { StringTable.Lookup(678703491), StringTable.Lookup(678703738) },
            { StringTable.Lookup(678703512), StringTable.Lookup(678703738) },
            { StringTable.Lookup(678703509), StringTable.Lookup(678703738) },
            { StringTable.Lookup(678703586), StringTable.Lookup(678703738) },
            { StringTable.Lookup(678703615), StringTable.Lookup(678703738) },
            { StringTable.Lookup(678703604), StringTable.Lookup(678703553) },
            { StringTable.Lookup(678703412), StringTable.Lookup(678703360) },
            { StringTable.Lookup(678703459), StringTable.Lookup(678703480) },
            { StringTable.Lookup(678684496), StringTable.Lookup(678703437) },
            { StringTable.Lookup(678684333), StringTable.Lookup(678703437) },
            { StringTable.Lookup(678703446), StringTable.Lookup(678703267) },
            { StringTable.Lookup(678703283), StringTable.Lookup(678703240) },
            { StringTable.Lookup(678703256), StringTable.Lookup(678703253) },
            { StringTable.Lookup(678703348), StringTable.Lookup(678703297) },
            { StringTable.Lookup(678703151), StringTable.Lookup(678703297) },
            { StringTable.Lookup(678703140), StringTable.Lookup(678703297) },
            { StringTable.Lookup(678703154), StringTable.Lookup(678703297) },
            { StringTable.Lookup(678703119), StringTable.Lookup(678703109) },
            { StringTable.Lookup(678703214), StringTable.Lookup(678703109) },
            { StringTable.Lookup(678503570), StringTable.Lookup(678703204) }
        };

    /// <summary>
    /// Any leading dot is left untouched here; after trimming, the key is used exactly as given, so
    /// the form of the table keys decides which spellings of an extension match.
    /// </summary>
    internal static string ResolveContentType(string extension)
    {
        // Null and empty input skip normalization and get the fallback directly. A string made
        // only of spaces is not caught here: trimming turns it into an empty key, which then goes
        // to the table lookup.
        if (string.IsNullOrEmpty(extension))
        {
            return StringTable.Lookup(678705359);
        }
        // Only spaces, carriage returns and line feeds are trimmed, from both ends; tabs and other
        // whitespace stay in the key and make it miss. Lower-casing uses the invariant culture, so
        // the key does not depend on the current culture; for example, " PDF\r\n" becomes "pdf".
        string key = extension.Trim(new char[] { ' ', '\r', '\n' }).ToLower(CultureInfo.InvariantCulture);
        // The key is checked before indexing because the indexer throws KeyNotFoundException for a
        // missing key.
        if (!ContentTypes.ContainsKey(key))
        {
            return StringTable.Lookup(678705359);
        }
        // For a known extension this returns its mapped type, which it may share with other
        // extensions that map to the same value.
        return ContentTypes[key];
    }
}
