internal static partial class dje_z63J3PJDVSFNH3ERRP9LAS45AT42DJQSYRZ_ejd
{
    /// <summary>
    /// Packs two values into one code and keeps, in each table slot, the smallest code recorded
    /// there so far.
    /// </summary>
    private static unsafe void StoreMinimumCode(dje_z63J3PJDVSFNH3ERRP9LAS45AT42DJQSYRZ_ejd.dje_zPBWZNDVE_ejd high, dje_z63J3PJDVSFNH3ERRP9LAS45AT42DJQSYRZ_ejd.dje_zPBWZNDVE_ejd index, dje_z63J3PJDVSFNH3ERRP9LAS45AT42DJQSYRZ_ejd.dje_zPBWZNDVE_ejd low, uint* table)
    {
        // For example, high 2 and low 3 give 67.
        uint code = ((uint)high << 5) + (uint)low;
        // The pointer access is unchecked, so index must lie inside table.
        table[(uint)index] = System.Math.Min(table[(uint)index], code);
    }
}
