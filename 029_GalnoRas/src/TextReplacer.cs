/*
 * Makes content IDs in a body unique by prefixing them. CollectCidReplacements finds IDs with a
 * regex and maps each one to the prefix plus the ID, and ApplyReplacements rewrites the body using
 * that map.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class TextReplacer
{
    public TextReplacer()
    {
    }

    private static Dictionary<string, string> CollectCidReplacements(string string_to_search_in, string unique_cid_part)
    {
        Dictionary<string, string> cidAttachmentDict = new Dictionary<string, string>();
        var regex = new Regex(StringTable.Lookup(678684228), RegexOptions.Multiline);

        foreach (var item in regex.Matches(string_to_search_in))
        {
            // Group 2 of each match holds the ID; IDs that already carry the prefix, and repeats,
            // are skipped.
            string foundcid = (item as Match).Groups[2].ToString();
            if (!foundcid.StartsWith(unique_cid_part) && !cidAttachmentDict.ContainsKey(foundcid))
            {
                string newcid = unique_cid_part + foundcid;

                // max length of cid string is 30
                if (newcid.Length > 30)
                {
                    // Example: a 25-character prefix plus a 12-character ID gives 37 characters,
                    // which are cut to the first 30, dropping the tail of the ID.
                    newcid = newcid.Substring(0, 30);
                }

                cidAttachmentDict.Add(foundcid, newcid);
            }
        }

        return cidAttachmentDict;
    }

    public string ApplyReplacements(string body, string unique_cid_part)
    {
        if (string.IsNullOrEmpty(body))
            return body;

        Dictionary<string, string> cidAttachmentDict = CollectCidReplacements(body, unique_cid_part);

        // Replace the old cid with the new unique cid
        StringBuilder bodyWithUniqueCid = new StringBuilder(body);
        foreach (var subString in cidAttachmentDict)
        {
            // Replace rewrites every occurrence of the old ID anywhere in the body, not only where
            // the regex matched.
            bodyWithUniqueCid.Replace(subString.Key, subString.Value);
        }

        return bodyWithUniqueCid.ToString();
    }
}
