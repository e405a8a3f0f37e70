/// <summary>
/// Holds two integer counters and three flags. The counters are set at construction and afterwards
/// change only through Add, which adds a signed delta to each. The fixed and persistent flags never
/// change after construction, while the selected flag starts false and is toggled through
/// SetSelected.
/// </summary>
internal sealed class CounterPair
{
  private int countX;
  private int countY;
  private readonly bool isFixed;
  private readonly bool isPersistent;
  private bool isSelected;

  internal CounterPair(int countX, int countY, bool isFixed, bool isPersistent)
  {
    this.SetCountX(countX);
    this.SetCountY(countY);
    this.isFixed = isFixed;
    this.isPersistent = isPersistent;
  }

  internal void Add(int deltaX, int deltaY)
  {
    this.SetCountX(this.GetCountX() + deltaX);
    this.SetCountY(this.GetCountY() + deltaY);
  }

  public int GetCountX() => this.countX;

  private void SetCountX(int value) => this.countX = value;

  public int GetCountY() => this.countY;

  private void SetCountY(int value) => this.countY = value;

  public bool IsFixed() => this.isFixed;

  public bool IsPersistent() => this.isPersistent;

  public bool IsSelected() => this.isSelected;

  public void SetSelected(bool value) => this.isSelected = value;
}
