/// <summary>
/// Stores one boolean flag, which the constructor sets to false through SetFlag.
/// </summary>
internal sealed class FlagHolder : IFlagged
{
    private bool _enabled;
    public FlagHolder() => this.SetFlag(false);
    public bool GetFlag() => this._enabled;
    public void SetFlag(bool value) => this._enabled = value;
}
