/// <summary>
/// Mutable holder for a primary and a secondary string, both null until set; the accessors do no
/// validation.
/// </summary>
internal sealed class LabelPair
{
  private string primaryText;
  private string secondaryText;

  public LabelPair()
  {
  }

  internal string GetPrimaryText()
  {
    return this.primaryText;
  }

  internal void SetPrimaryText(string value)
  {
    this.primaryText = value;
  }

  internal string GetSecondaryText()
  {
    return this.secondaryText;
  }

  internal void SetSecondaryText(string value)
  {
    this.secondaryText = value;
  }
}
