/// <summary>
/// Mutable wrapper that lets a bool be shared and changed by reference.
/// </summary>
internal sealed class BoolHolder
  {
  private bool value;
  public BoolHolder(bool value)
    {this.value = value;}
  public bool GetValue()
    {return this.value;}
  public void SetValue(bool value)
    {this.value = value;}
  }
