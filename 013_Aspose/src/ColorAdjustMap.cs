/*
 * Keeps at most one value per ColorAdjustType; a lookup falls back to the Default category's
 * value, then to default(T0).
 */
using System.Collections;
using System.Collections.Generic;
using Aspose.Drawing.Imaging;

internal sealed class ColorAdjustMap<T0>
{
  private Dictionary<ColorAdjustType, T0> entries = new Dictionary<ColorAdjustType, T0>();

  public void Set(ColorAdjustType type, T0 value) => this.entries[type] = value;

  public T0 Get(ColorAdjustType type)
  {
    T0 value;
    // Example: with only Default set to X, Get for any other category returns X; with nothing set,
    // it returns null or zero.
    return this.entries.TryGetValue(type, out value) || this.entries.TryGetValue(ColorAdjustType.Default, out value) ? value : default (T0);
  }

  public void Remove(ColorAdjustType type) => this.entries.Remove(type);

  /// <summary>
  /// Clone copies the dictionary, so a later Set or Remove on either map leaves the other
  /// unchanged, while reference-type values stay shared.
  /// </summary>
  public ColorAdjustMap<T0> Clone() => new ColorAdjustMap<T0>()
  {
    entries = new Dictionary<ColorAdjustType, T0>((IDictionary<ColorAdjustType, T0>) this.entries)
  };
}
