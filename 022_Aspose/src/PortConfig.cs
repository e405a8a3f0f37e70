internal sealed partial class PortConfig
{
  private int key;

  /// <summary>
  /// Sets key from mode; a mode other than Eexec or CharString leaves key at 0.
  /// </summary>
  public PortConfig(PortConfig.ConfigMode mode)
  {
    switch (mode)
    {
      case PortConfig.ConfigMode.Eexec:
        this.key = 55665;
        break;
      case PortConfig.ConfigMode.CharString:
        this.key = 4330;
        break;
    }
  }
}
