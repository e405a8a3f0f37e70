/*
 * Lists vertical frame alignments; Default shares value 2 with Center.
 */
namespace ZenbeMex
{
    internal enum FrameVerticalAlignment
    {
        Top = 0,

        Bottom = 1,

        Center = 2,

        Default = 2,
    }
}
