/// <summary>
/// A ColorFormat whose constructor gives the base the holder stored in a static slot table under
/// range.bmer(); only slot 1 is filled, with an all-null holder.
/// </summary>
internal sealed class EncryptionSettingsLoader : ColorFormat
{ 
    internal EncryptionSettingsLoader(ChartContext range) : base(range)
    {
        bshs(EncryptionSettingsLoader.Slots[range.bmer()]);
    }


    static readonly SlotTable2 Slots;


    static EncryptionSettingsLoader()
    {
        Slots = new SlotTable2();
        Slots[1] = new TargetHolder((ThemeColorTint)null, (ThemeBinding)null, (ThemeFormat)null);
    }
}
