/*
 * Reads from a token stream the sections named by two keywords, each a list of entries ending at a
 * terminator that is not kept. Parsing stops at the first token that is neither keyword or at the
 * end of input.
 */
using System.Collections.Generic;

internal sealed class SectionReader
{
    private ekc[] entries;

    private ufb[] auxEntries;

    public SectionReader()
    {
    }

    internal static SectionReader Parse(TokenReader2 d)
    {
        SectionReader reader = new SectionReader();
        string s = d.dkem();
        // If a keyword appears twice, the later list replaces the earlier one. A section that
        // never appears leaves its array null.
        while (s != null)
        {
            if (s == StringTable.cgza(1247169956))
            {
                List<ekc> list = new List<ekc>();
                ekc entry = ekc.aysq(d);
                // The entry for which aysq() returns true ends the list and is not added.
                while (!entry.aysq())
                {
                    list.Add(entry);
                    entry = ekc.aysq(d);
                }
                reader.SetEntries(list.ToArray());
            }
            else if (s == StringTable.cgza(1247169928))
            {
                List<ufb> list2 = new List<ufb>();
                ufb auxEntry = ufb.ekos(d);
                while (!auxEntry.ekos())
                {
                    list2.Add(auxEntry);
                    auxEntry = ufb.ekos(d);
                }
                reader.SetAuxEntries(list2.ToArray());
            }
            else
            {
                // An unknown token ends parsing; dkel is called on the reader before returning
                // what has been collected so far.
                d.dkel();
                return reader;
            }
            s = d.dkem();
        }
        return reader;
    }

    internal ekc[] GetEntries()
    {
        return entries;
    }

    private void SetEntries(ekc[] d)
    {
        entries = d;
    }

    internal ufb[] GetAuxEntries()
    {
        return auxEntries;
    }

    internal void SetAuxEntries(ufb[] d)
    {
        auxEntries = d;
    }
}
