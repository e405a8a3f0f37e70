/// <summary>
/// Holds a name, description, enabled flag and order. The fields have no setters, so they are fixed
/// at construction, and the three-argument constructor sets the order to 0.
/// </summary>
internal sealed class ListEntry(string name, string description, bool isEnabled, int order)
{
  private string entryName = name;
  private string entryDescription = description;
  private bool enabled = isEnabled;
  private int entryOrder = order;

  public ListEntry(string name, string description, bool isEnabled)
    : this(name, description, isEnabled, 0)
  {
  }

  public string GetName() => this.entryName;

  public string GetDescription() => this.entryDescription;

  public bool IsEnabled() => this.enabled;

  public int GetOrder() => this.entryOrder;
}
