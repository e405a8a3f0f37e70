/*
 * Declares an empty internal sealed type with no members.
 */
namespace ZenbeMex
{
    using ZenbeMex.Fonts;
    using ZenbeMex.Reporting;
    using ZenbeMex.Drawing;

    internal sealed class EmptyMarker
    {
    }
}
