/// <summary>
/// Event arguments that carry one non-null options object of type TProperties, set once in the
/// constructor. The cast to object makes the null test a plain reference comparison.
/// </summary>
internal class PropertiesEventArgs<TProperties> : System.EventArgs where TProperties : OptionsBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TProperties properties;

    public TProperties GetProperties()
    {
      return this.properties;
    }

    private void SetProperties(TProperties value)
    {
      this.properties = value;
    }

    public PropertiesEventArgs(TProperties properties)
    {
      if ((object)properties == null)
      {
        throw new System.ArgumentNullException("properties");
      }
      this.SetProperties(properties);
    }
}
