/// <summary>
/// A row and column pair with an enabled flag that starts out true.
/// </summary>
internal sealed class PageProgressArgs : IntPair
{
  private bool enabled = true;

    internal PageProgressArgs(int row, int col) : base(row, col)
    {
    }

  public bool GetEnabled() => this.enabled;

    public void SetEnabled(bool value) => this.enabled = value;
}
