/*
 * Overlays a double and a ulong on the same bytes; the static constructor stores a fixed double
 * and records in IsBitLayoutValid whether the expected bits appear.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit)]
internal struct ArchitectureProbe {
    public static bool IsBitLayoutValid;

    [FieldOffset(0)] private ulong bits;

    [FieldOffset(0)] private double value;

    static ArchitectureProbe() {
        var bitConverter = new ArchitectureProbe();
        bitConverter.value = 2.584282340946878e+43;
        IsBitLayoutValid = bitConverter.bits == 5256416082139472972UL;
    }
}
