/*
 * Decides whether a numbered list at position i continues, or is continued by, a neighbouring
 * numbered list in t(). Going forward, the neighbour's O() must be exactly one higher; going
 * backward, exactly one lower. FindMatchingList chooses the list inside each numbered-list control
 * that eUt.d pairs with the element.
 */
using System.Linq;
using ZenbeMex;

namespace ZenbeMex;

internal sealed class EUB : fUB
{
    public EUB(GUz convertingContext) : base(convertingContext)
    {
    }

    protected override bool fUBiFB(RUj markdownElement, int i)
    {
        hUj numberedList = markdownElement.v() as hUj;
        // A non-numbered element returns false right away; otherwise either direction is enough.
        return numberedList != null && (HasNeighbourNumber(numberedList, i, isIncrease: true) || HasNeighbourNumber(numberedList, i, isIncrease: false));
    }

    private bool HasNeighbourNumber(hUj element, int index, bool isIncrease)
    {
        int sign = (isIncrease ? 1 : -1);
        int num = index + sign;
        int num2 = element.O() + sign;
        // The scan stops at the first control that holds a matching list, and only that list is
        // compared. For example, with element O()=3 going forward, that list must have 4, or the
        // result is false even if a later list has 4.
        while (num > -1 && num < t().Count)
        {
            hUj hUj2 = FindMatchingList(element, t()[num], isIncrease);
            if (hUj2 != null)
            {
                return num2 == hUj2.O();
            }

            num += sign;
        }

        return false;
    }

    private hUj FindMatchingList(hUj element, EUn listBulletsControl, bool isIncrease)
    {
        if (listBulletsControl.v() != UUj.NumberedList)
        {
            return null;
        }

        var controls = listBulletsControl.t().ToList();
        // Forward scans start at the first control and backward scans at the last, so each
        // direction takes the list nearest the element.
        int num = (isIncrease ? 0 : (controls.Count - 1));
        int num2 = (isIncrease ? 1 : (-1));
        while (num > -1 && num < controls.Count)
        {
            hUj hUj2 = controls[num].Y().v() as hUj;
            if (hUj2 != null && eUt.d(hUj2, element))
            {
                return hUj2;
            }

            num += num2;
        }

        return null;
    }
}
