/*
 * Lowers the table entry at slot to a value packed from high and low whenever that packed value is
 * smaller.
 */
using System;

internal static partial class dje_z7NEYLC8XD4UNJPKL5M57W5KNS4W7FR53NW_ejd
{
    private unsafe static void clib(dje_z7NEYLC8XD4UNJPKL5M57W5KNS4W7FR53NW_ejd.dje_zD2SZPHX5_ejd high, dje_z7NEYLC8XD4UNJPKL5M57W5KNS4W7FR53NW_ejd.dje_zD2SZPHX5_ejd slot, dje_z7NEYLC8XD4UNJPKL5M57W5KNS4W7FR53NW_ejd.dje_zD2SZPHX5_ejd low, uint* table)
    {
        // Puts high five bits above low, so high 2 and low 3 give 67.
        uint candidate = ((uint)high << 5) + (uint)low;
        table[(uint)slot] = Math.Min(table[(uint)slot], candidate);
    }
}
