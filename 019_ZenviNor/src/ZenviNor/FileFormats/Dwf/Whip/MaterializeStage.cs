/*
 * Three stages numbered in the order they are listed; EatingInitialWhitespace is the zero default.
 */
namespace ZenviNor.FileFormats.Dwf.Whip
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum MaterializeStage
    {
        EatingInitialWhitespace = 0,
        GatheringString = 1,
        EatingEndWhitespace = 2
    }
}
