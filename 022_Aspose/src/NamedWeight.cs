/// <summary>
/// Pairs a string label with a double weight; the setters are private, so the values are fixed once
/// the constructor has set them.
/// </summary>
internal sealed class NamedWeight
{
  private string label;
  private double weight;

  public NamedWeight(string label, double weight)
  {
    this.SetLabel(label);
    this.SetWeight(weight);
  }

  public string Label() => this.label;

  private void SetLabel(string value) => this.label = value;

  public double Weight() => this.weight;

  private void SetWeight(double value) => this.weight = value;
}
