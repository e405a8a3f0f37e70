/*
 * Short enum of plot rotations in quarter turns, from 0 for none up to 3 for clockwise 90 degrees.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadPlotRotation : short
    {
        NoRotation,
        Counterclockwise90Degrees,
        UpsideDown,
        Clockwise90Degrees
    }
}
