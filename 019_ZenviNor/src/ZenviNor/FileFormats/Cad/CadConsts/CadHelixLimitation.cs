/*
 * Enumerates which quantity constrains a helix: turn height (0), turn count (1) or total height
 * (2).
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadHelixLimitation
    {
        TurnHeight = 0,
        TurnCount = 1,
        Height = 2
    }
}
