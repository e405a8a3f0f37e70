/*
 * Keeps a set of char values as a 65536-entry bool array, with one slot per UTF-16 code unit, so
 * any char can be tested, added or removed by direct indexing. A new set starts with nine fixed
 * code points marked. GetBits hands out the live array, so writes through it change the set.
 */
#pragma warning disable CS1591
internal sealed class CharacterSet
{
    private bool[] bits;
    public CharacterSet()
    {
        this.SetBits(new bool[65536]);
        this.GetBits()[8288] = true;
        this.GetBits()[8289] = true;
        this.GetBits()[8290] = true;
        this.GetBits()[8291] = true;
        this.GetBits()[6158] = true;
        this.GetBits()[8203] = true;
        this.GetBits()[8204] = true;
        this.GetBits()[8205] = true;
        this.GetBits()[65279] = true;
    }

    public bool[] GetBits()
    {
        return this.bits;
    }

    private void SetBits(bool[] obj)
    {
        this.bits = obj;
    }

    public void Include(char key)
    {
        this.GetBits()[(int)key] = true;
    }

    public void Exclude(char key)
    {
        this.GetBits()[(int)key] = false;
    }

    public bool Contains(char key)
    {
        return this.GetBits()[(int)key];
    }

    /// <summary>
    /// Returns all characters in the set.
    /// </summary>
    /// <returns>char[]</returns>
    public char[] ToCharArray()
    {
        // Makes two passes over all 65536 slots. The first counts members so the result is sized
        // exactly, and the second fills it in ascending code order. An empty set yields an empty
        // array.
        int j;
        int obj = 0;
        for (j = 0; j < this.GetBits().Length; j++)
        {
            if (this.GetBits()[j])
            {
                obj++;
            }
        }

        int i;
        char[] whitespaces = new char[obj];
        i = 0;
        for (j = 0; j < this.GetBits().Length; j++)
        {
            if (this.GetBits()[j])
            {
                whitespaces[i] = (char)j;
                i++;
            }
        }

        return whitespaces;
    }
}
