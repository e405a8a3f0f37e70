/// <summary>
/// Holds one mutable int, which is zero until SetValue is called.
/// </summary>
internal class IndexHolder7
{
  private int value;

  public int GetValue()
  {
    return this.value;
  }

  public void SetValue(int value)
  {
    this.value = value;
  }
}
