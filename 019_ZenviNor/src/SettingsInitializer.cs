/// <summary>
/// A ControlBase whose defaults step only calls ccui(true).
/// </summary>
internal class SettingsInitializer : ControlBase
{
    protected override void ApplyDefaults()
    {
        this.ccui(true);
    }
}
