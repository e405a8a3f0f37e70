/*
 * Immutable placement of a cache entry. Its rectangle runs from the given left and top across the
 * entry's width and height, and it also holds a scale and an optional fill rectangle.
 */
using ZenviNor;
using System;

#nullable disable
internal struct PlacedElement2
{
  private readonly CacheEntry2 anchor;
  private readonly FloatRect2 offset;
  private readonly float scale;
  private readonly IntRect? fill;

  public PlacedElement2(CacheEntry2 entry, float left, float top, float scale, IntRect? fill)
  {
    this.anchor = entry;
    this.offset = new FloatRect2()
    {
      Left = left,
      Top = top,
      Right = left + entry.GetWidth(),
      Bottom = top + entry.GetHeight()
    };
    this.scale = scale;
    this.fill = fill;
  }

  public CacheEntry2 GetAnchor() => this.anchor;

  public FloatRect2 GetOffset() => this.offset;

  /// <summary>
  /// Rounds the stored scale up, so 1.2 is reported as 2.
  /// </summary>
  public float GetScale()
  {
    return (float) Math.Ceiling((double) this.scale);
  }

  public IntRect? GetFill() => this.fill;
}
