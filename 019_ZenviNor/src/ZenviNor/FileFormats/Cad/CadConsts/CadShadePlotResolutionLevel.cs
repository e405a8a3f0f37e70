/*
 * Short enum of shade plot resolution levels ordered from Draft (0) to Maximum (4), with Custom
 * last at 5.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadShadePlotResolutionLevel : short
    {
        Draft,
        Preview,
        Normal,
        Presentation,
        Maximum,
        Custom
    }
}
