/// <summary>
/// Holds one line-level change: an index, a change type and an optional map from int keys to
/// colors, each exposed through a plain getter and setter with no checks. Name always returns
/// "Line". The constructor sets the fields through those same setters, and colors stays null when
/// the caller omits it, so code that reads the color map must handle null.
/// </summary>
internal sealed class ChangeRecord : IColorStyle, IChangeTypeHolder2
{
  private int index;
  private GalnoRas.Comparison.Options.ChangeType changeType;
  private System.Collections.Generic.IDictionary<int, SelneNo.Color> colors;

  [System.Runtime.CompilerServices.SpecialName]
  public int __nbef24d00f33747f005bc391e() => this.index;

  [System.Runtime.CompilerServices.SpecialName]
  public void __nbef24d00f33747f005bc391e(int value) => this.index = value;

  [System.Runtime.CompilerServices.SpecialName]
  public string Name() => "Line";

  [System.Runtime.CompilerServices.SpecialName]
  public GalnoRas.Comparison.Options.ChangeType __nc560b99d08c98fadf257e415() => this.changeType;

  [System.Runtime.CompilerServices.SpecialName]
  public void SetChangeType(GalnoRas.Comparison.Options.ChangeType value)
  {
    this.changeType = value;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public System.Collections.Generic.IDictionary<int, SelneNo.Color> __n14f9fad2e81b238da4c55823() => this.colors;

  public void SetColors(
    System.Collections.Generic.IDictionary<int, SelneNo.Color> value)
  {
    this.colors = value;
  }

  public ChangeRecord(int index, GalnoRas.Comparison.Options.ChangeType changeType, System.Collections.Generic.IDictionary<int, SelneNo.Color> colors = null)
  {
    this.SetChangeType(changeType);
    this.__nbef24d00f33747f005bc391e(index);
    this.SetColors(colors);
  }
}
