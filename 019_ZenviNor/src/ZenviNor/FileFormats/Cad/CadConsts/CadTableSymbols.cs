/*
 * Names the symbol table kinds, numbered implicitly from APPID at 0 to BLOCK_RECORD at 8.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadTableSymbols
    {
        APPID,
        DIMSTYLE,
        LAYER,
        LTYPE,
        STYLE,
        UCS,
        VIEW,
        VPORT,
        BLOCK_RECORD
    }
}
