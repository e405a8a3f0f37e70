/*
 * Orthographic view kinds for a layout UCS, stored as short; IsNotOrthographic is 0, then Top
 * through Right take 1 to 6.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadLayoutUcsOrthographicType : short
    {
        IsNotOrthographic,
        Top,
        Bottom,
        Front,
        Back,
        Left,
        Right
    }
}
