/*
 * Loads a CAD value from text and number lists and, for one specific shape of input, also builds
 * five czu children from triples of floats. Equals compares those children as well as the base
 * part.
 */
using System.Collections.Generic;

[LabelAttribute]
internal sealed class ShapeGroupRecord : CadValueBase
{
    /// <summary>
    /// Null until Load runs; every Load replaces it with a new list.
    /// </summary>
    private List<czu> _cornerTypes;

    public ShapeGroupRecord()
    {
    }

    public List<czu> GetChildRecords()
    {
        return this._cornerTypes;
    }

    private void SetChildRecords(List<czu> a)
    {
        this._cornerTypes = a;
    }

    public override string GetTypeKey()
    {
        return StringTable.GetString(1522663950);
    }

    public override string GetExtraText()
    {
        return StringTable.GetString(1522679275);
    }

    /// <summary>
    /// Children are built only when there are exactly 32 floats and the text contains
    /// GetExtraText's string. The loop takes i = 9, 12, 15, 18, 21, so floats 9–23 become five
    /// children, and floats 24–31 are not read here.
    /// </summary>
    public override void Load(string a, List<int> b, List<float> c, List<string> g)
    {
        base.Load(a, b, c, g);
        this.SetChildRecords(new List<czu>());
        if (c.Count == 32)
        {
            if (a.StartsWith(this.GetExtraText()) || a.Contains(this.GetExtraText()))
            {
                for (int i = 9; i < 24; i += 3)
                {
                    czu child = new czu();
                    child.Load(null, null, new List<float>
                    {
                        c[i],
                        c[i + 1],
                        c[i + 2]
                    }, null);
                    this.GetChildRecords().Add(child);
                }
            }
        }
    }

    public override bool Equals(object a)
    {
        if (!base.Equals(a))
        {
            return false;
        }
        ShapeGroupRecord other = a as ShapeGroupRecord;
        return other != null && CadValueBase.SequencesEqual<czu>(this.GetChildRecords(), other.GetChildRecords());
    }

    /// <summary>
    /// Records that are Equal also pass base.Equals, so hashing only the base part stays consistent
    /// with Equals.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
