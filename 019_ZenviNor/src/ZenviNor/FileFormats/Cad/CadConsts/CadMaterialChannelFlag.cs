/*
 * Byte bit flags choosing which material channels are used; members are listed out of bit order,
 * so read the values, not the positions.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    using System;

    [global::System.Runtime.InteropServices.ComVisible(false), Flags]
    public enum CadMaterialChannelFlag : byte
    {
        None = 0,
        UseBump = 0x10,
        UseDiffuse = 1,
        UseOpacity = 8,
        UseReflection = 4,
        UseRefraction = 0x20,
        UseSpecular = 2,
        /// <summary>
        /// UseAll is 0x3F, the OR of the six single-bit channel values 1, 2, 4, 8, 0x10 and 0x20.
        /// </summary>
        UseAll = 0x3F
    }
}
