/// <summary>
/// Applies a WMF background-mode record to the state reached through settings.
/// </summary>
internal sealed class SetBkModeHandler : WmfObjectHandler {
    public SetBkModeHandler() {
    }

    public override void ProcessObject(SelneNo.FileFormats.Wmf.Objects.WmfObject record, bool flag, IBorderSettings settings) {
        SelneNo.FileFormats.Wmf.Objects.WmfSetBkMode bkMode = (object)record as SelneNo.FileFormats.Wmf.Objects.WmfSetBkMode;
        if (bkMode == null) {
            // Any other record type throws, naming this handler and the record's type.
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765473) + record.GetType().Name);
        }
        // The numeric mode is cast straight to EmfBackgroundMode.
        settings.GetStyle().GetState().SetBackgroundMode((SelneNo.FileFormats.Emf.Emf.Consts.EmfBackgroundMode)bkMode.BkMode);
    }
}
