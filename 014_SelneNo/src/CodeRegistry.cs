/*
 * Groups attribute lists by a group name and then by a list name. ReadCodes pulls attributes from
 * the reader until it meets one it cannot place, and returns that one. A Cad102 value starting
 * with a brace opens a new list, named by the rest of the value. A closing brace ends the list,
 * and the other attributes in between join the open list. FindCode then finds a list by group and
 * name.
 */
using System.Collections.Generic;
using SelneNo.CoreExceptions;

[Tag]
internal sealed class CodeRegistry
{
    /// <summary>
    /// A group can hold several lists, even with the same name; FindCode returns the first match.
    /// </summary>
    private Dictionary<string, List<NamedCodeList>> m_codes;

    public CodeRegistry()
    {
        m_codes = new Dictionary<string, List<NamedCodeList>>();
    }

    public Dictionary<string, List<NamedCodeList>> Codes
    {
        get { return m_codes; }
        set { m_codes = value; }
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException when the group is absent. Null comes back
    /// when no list in the group has the name, compared ordinally.
    /// </summary>
    public NamedCodeList FindCode(string code, string name)
    {
        NamedCodeList result = null;
        foreach (var lstCodes in m_codes[code])
        {
            result = lstCodes;
            if (string.Equals(result.Name, name))
            {
                return result;
            }
        }

        return null;
    }

    internal CadAttribute ReadCodes(IPaintSource reader, CadAttribute at, string groupName)
    {
        NamedCodeList tagToParse = null;
        string word = string.Empty;
        if (!m_codes.ContainsKey(groupName))
        {
            m_codes.Add(groupName, new List<NamedCodeList>());
        }

        // Counts lists opened while the previous one was still empty; a nonempty one throws
        // instead. For example, "{A" then "{B" gives 1, and each count pays for one extra close
        // brace later.
        var countAcc = 0;
        while (true)
        {
            if (at.Attribute == CadGroupCode.Cad102)
            {
                if (at.Value[0] == '{')
                {
                    if (tagToParse != null)
                    {
                        if (tagToParse.CodesList.Count > 0)
                        {
                            throw new ImageLoadException(
                                "Unexpected count of open braces. It seems that some Codes` section for some tag have more open braces than close ones");
                        }
                        countAcc++;
                    }

                    word = at.Value.Remove(0, 1);
                    tagToParse = new NamedCodeList(word);
                    m_codes[groupName].Add(tagToParse);
                }
                else if (string.Equals(at.Value, "}") || string.Equals(at.Value, word + "}"))
                {
                    if (tagToParse == null)
                    {
                        if (countAcc == 0) 
                        {
                            throw new ImageLoadException("Unexpected count of close braces. It seems that some Codes` section for some tag have more close braces than open ones");
                        }
                        countAcc--;
                    }
                    tagToParse = null;
                }
                else
                {
                    return at;
                }
            }
            else
            {
                if (tagToParse == null)
                {
                    break;
                }

                tagToParse.CodesList.Add(at);
            }

            at = reader.GetFirstColor();
        }

        return at;
    }
}
