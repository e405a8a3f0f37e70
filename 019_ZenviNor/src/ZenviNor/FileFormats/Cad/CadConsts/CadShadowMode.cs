/*
 * Short enum for how an object takes part in shadows; 0 casts and receives, and 3 ignores shadows.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadShadowMode : short
    {
        CastAndReceiveShadow,
        CastShadow,
        ReceiveShadow,
        IgnoreShadow
    }
}
