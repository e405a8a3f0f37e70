/*
 * Holds an ordered list of gradient stops, each stored as a TextStyle2 whose colour and size come
 * from the colour and position given to Add. The indexer exposes entries as IGradientStop, GetStop
 * returns the concrete type, and SameAs compares two collections stop by stop.
 */
using System;
using System.Security;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Collections;

using System.Linq;
using System.Xml.Schema;
using System.Xml.Xsl;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;
using System.Drawing.Imaging;

using System.Resources;

internal sealed class GradientStopCollection : CollectionBase, IStopCollection
{
    [IndexerName("Stop"), DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IGradientStop this[int index]
    {
        get
        {
            return (IGradientStop)base.InnerList[index];
        }
    }

    public void Add(Color color, float pos)
    {
        TextStyle2 cn = new TextStyle2();

        cn.TextColor(color);

        cn.Size(pos);

        base.InnerList.Add(cn);
    }

    internal TextStyle2 GetStop(int index)
    {
        return (TextStyle2)base.InnerList[index];
    }

    /// <summary>
    /// Returns false on a count mismatch or on the first pair at the same index that differs in
    /// appearance, so the same stops in another order count as different.
    /// </summary>
    internal bool SameAs(GradientStopCollection a)
    {
        if (this.Count != a.Count)
        {
            return false;
        }
        for (int i = 0; i < base.InnerList.Count; i++)
        {
            if (!this.GetStop(i).HasSameAppearance(a.GetStop(i)))
            {
                return false;
            }
        }
        return true;
    }
}
