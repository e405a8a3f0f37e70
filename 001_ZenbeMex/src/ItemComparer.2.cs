/// <summary>
/// Orders GradientStopInfo values with nulls first and two nulls equal, then by the eljw field, and
/// breaks ties with the eljx() result.
/// </summary>
internal sealed class ItemComparer : System.Collections.Generic.IComparer<GradientStopInfo>
{
    public int Compare(GradientStopInfo left, GradientStopInfo right)
    {
        if (left == null)
        {
            if (right != null)
                return -1;
            return 0;
        }

        if (right == null)
            return 1;

        int result = left.eljw.CompareTo(right.eljw);
        if (result != 0)
            return result;

        return left.eljx().CompareTo(right.eljx());
    }
}
