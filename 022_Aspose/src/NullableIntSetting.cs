/*
 * Holds an optional int and exposes it through one binding of type int?, named by a StringTable
 * entry.
 */
using System;

internal sealed class NullableIntSetting : SettingsBase
{
  private int? value;

  public NullableIntSetting() => this.bindings.Add(new BindingDescriptor(new Provider<object>(this.GetBoxedValue), new Action<object>(this.SetBoxedValue), typeof (int?), new string[1] { StringTable.DecodeString(2109651311) }));

  public int? GetValue() => this.value;

  public void SetValue(int? value) => this.value = value;

  private object GetBoxedValue() => (object) this.GetValue();

  /// <summary>
  /// Unboxing null gives null; a boxed value of another type throws InvalidCastException.
  /// </summary>
  private void SetBoxedValue(object boxed) => this.SetValue((int?) boxed);
}
