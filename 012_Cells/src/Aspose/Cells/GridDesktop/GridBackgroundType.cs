/*
 * Cell background fill patterns, declared alphabetically; the 19 names cover 0 to 18 once each,
 * with None at 0.
 */
namespace Aspose.Cells.GridDesktop
{
    public enum GridBackgroundType
    {
        DiagonalCrosshatch = 9,
        DiagonalStripe = 8,
        /// <summary>
        /// Gray6 (18) is numbered above Gray12 (17), so codes do not follow shade order.
        /// </summary>
        Gray6 = 18,
        Gray12 = 17,
        Gray25 = 4,
        Gray50 = 2,
        Gray75 = 3,
        HorizontalStripe = 5,
        None = 0,
        ReverseDiagonalStripe = 7,
        Solid = 1,
        ThickDiagonalCrosshatch = 10,
        ThinDiagonalCrosshatch = 16,
        ThinDiagonalStripe = 14,
        ThinHorizontalCrosshatch = 15,
        ThinHorizontalStripe = 11,
        ThinReverseDiagonalStripe = 13,
        ThinVerticalStripe = 12,
        VerticalStripe = 6,
    }
}
