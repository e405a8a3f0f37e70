/*
 * Settings that hold snap and display option groups, each stored under its own key in the base
 * values dictionary. Both constructors subscribe OnChanged2 to the change events of both groups.
 */
using System.Collections.Generic;

[StringValue]
internal sealed class ViewOptions : SettingsBase2
{
  private DashPatternDefaults display;
  private ProcessingOptions snap;

  public ViewOptions(Dictionary<string, object> values) : base(values)
  {
    // The dictionary must hold both keys with Dictionary<string, object> values; a missing key or
    // another value type throws before Subscribe runs.
    this.SetSnap(new ProcessingOptions((Dictionary<string, object>) values[ResourceStrings2.GetString(-923782361)]));
    this.SetDisplay(new DashPatternDefaults((Dictionary<string, object>) values[ResourceStrings2.GetString(-923782350)]));
    this.Subscribe();
  }

  public ViewOptions()
  {
    this.SetSnap(new ProcessingOptions(false));
    this.SetDisplay(new DashPatternDefaults());
    // The defaults are written back into the base dictionary under the same keys the other
    // constructor reads.
    this.SetValue(ResourceStrings2.GetString(-923782361), this.GetSnap().GetProperties());
    this.SetValue(ResourceStrings2.GetString(-923782350), this.GetDisplay().GetProperties());
    this.Subscribe();
  }

  public DashPatternDefaults GetDisplay() => this.display;

  private void SetDisplay(DashPatternDefaults value) => this.display = value;

  public ProcessingOptions GetSnap() => this.snap;

  private void SetSnap(ProcessingOptions value) => this.snap = value;

  private void Subscribe()
  {
    this.GetSnap().AddHandler(new System.EventHandler(this.OnChanged2));
    this.GetDisplay().AddHandler(new System.EventHandler(this.OnChanged2));
  }
}
