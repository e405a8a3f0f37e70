/*
 * Keeps a list of CellFormat7 entries for one Workbook3 and hands out indexes into it.
 * FindOrAddBorder returns the index of a matching entry and otherwise stores a fresh entry built
 * from the argument. Matches are judged field by field through FontsEqual and BordersEqual.
 * AddBorder appends without searching, and FindByName scans for the first entry whose bmjq value
 * equals the name.
 */
using System.Collections;

internal class BorderFormatCollection : CollectionBase
{
    internal Workbook3 owner;

    internal BorderFormatCollection(Workbook3 b)
    {
        owner = b;
    }

    public CellFormat7 this[int index]
    {
        get { return (CellFormat7)InnerList[index]; }
        set { InnerList[index] = value; }
    }

    internal int FindOrAddBorder(CellFormat7 font)
    {
        // The search only runs when the format's bmjx() is this collection's owner; a format that
        // fails this test always gets a new entry appended, even if an equal one is already
        // stored.
        if (font.bmjx() == owner)
        {
            int cnt = InnerList.Count;
            for (int i = 0; i < cnt; i++)
            {
                CellFormat7 f = (CellFormat7)InnerList[i];
                // Reference identity is tried first as a quick match before the field-by-field
                // comparison.
                if (font == f)
                {
                    return i;
                }
                else if (font.bmix == f.bmix && font.bmls() == f.bmls()
                    && font.bmjp(f) && FontsEqual(font.bmkp(), f.bmkp())
                    && BordersEqual(font, f))
                {
                    return i;
                }
            }
        }

        // The stored entry is a new object bound to owner and filled from the argument through
        // bmjm, so the argument itself is not added; the result is the new last index, e.g. 4 when
        // four entries already existed.
        CellFormat7 nFont = new CellFormat7(this.owner);
        nFont.bmjm(font, null);
        InnerList.Add(nFont);
        return InnerList.Count - 1;
    }

    private bool BordersEqual(CellFormat7 f1, CellFormat7 f2)
    {
        BorderSet4 b1 = f1.bmju();
        BorderSet4 b2 = f2.bmju();
        // All four sides must compare equal under uvx; one differing side makes the whole result
        // false.
        return (b1[BorderSide.TopBorder].uvx(b2[BorderSide.TopBorder])
            && b1[BorderSide.BottomBorder].uvx(b2[BorderSide.BottomBorder])
            && b1[BorderSide.LeftBorder].uvx(b2[BorderSide.LeftBorder])
            && b1[BorderSide.RightBorder].uvx(b2[BorderSide.RightBorder]));
    }

    private bool FontsEqual(FontSpec i1, FontSpec i2)
    {
        if (i1.tii().anii(i2.tii())
            && i1.tjg() == i2.tjg()
            && i1.tjc() == i2.tjc()
            && i1.tio() == i2.tio()
            && i1.tin() == i2.tin()
            && i1.tiu() == i2.tiu()
            && i1.tig() == i2.tig()
            && i1.tix() == i2.tix()
            && i1.tit() == i2.tit()
            && i1.tjb() == i2.tjb()
            )
            return true;
        return false;
    }

    internal int AddBorder(CellFormat7 font)
    {
        // The given object is appended as it is, with no duplicate check, so one format may end up
        // at several indexes.
        InnerList.Add(font);
        return InnerList.Count - 1;
    }

    internal CellFormat7 FindByName(string name)
    {
        int cnt = Count;
        for (int i = 0; i < cnt; i++)
        {
            CellFormat7 f = (CellFormat7)InnerList[i];
            if (f.bmjq() == name)
            {
                return f;
            }
        }

        // Null is returned when nothing matches, including on an empty collection; if names
        // repeat, the earliest entry wins.
        return null;
    }
}
