/*
 * Short enum of shade plot modes, from AsDisplayed at 0 through Rendered at 3.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadShadePlotMode : short
    {
        AsDisplayed,
        Wireframe,
        Hidden,
        Rendered
    }
}
