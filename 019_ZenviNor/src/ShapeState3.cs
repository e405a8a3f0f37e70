/*
 * Mutable state for one shape: location, index, style, bounds, name, two integer arrays and a clip
 * rectangle, each with a getter and setter. The name and the cache are tied. Changing the name to
 * a different non-null value, compared case-insensitively under the invariant culture, clears the
 * cache and resets the index to 0.
 */
using System;
using ZenviNor;

internal sealed class ShapeState3 : ContextBase
{
  private Point location;
  private int index;
  private Brush8 style;
  private Rectangle bounds;
  private string name;
  private int[] keys;
  private int[] cache;
  /// <summary>
  /// Stays empty until SetClipBounds is called.
  /// </summary>
  private RectangleF clipBounds = RectangleF.Empty;

  public Point GetLocation()
  {
    return this.location;
  }

  public void SetLocation(Point pt)
  {
    this.location = pt;
  }

  public int GetIndex()
  {
    return this.index;
  }

  public void SetIndex(int indexNo)
  {
    this.index = indexNo;
  }

  public Brush8 GetStyle()
  {
    return this.style;
  }

  public void SetStyle(Brush8 nodeType)
  {
    this.style = nodeType;
  }

  public Rectangle GetBounds()
  {
    return this.bounds;
  }

  public void SetBounds(Rectangle r)
  {
    this.bounds = r;
  }

  public string GetName()
  {
    return this.name;
  }

  public void SetName(string prefix)
  {
    // There is no reset when either name is null or only the letter case differs; for example,
    // "Abc" to "ABC" keeps both the cache and the index.
    if (this.name != null && prefix != null && !this.name.Equals(prefix, StringComparison.InvariantCultureIgnoreCase))
    {
      this.cache = (int[]) null;
      this.index = 0;
    }
    this.name = prefix;
  }

  public int[] GetKeys()
  {
    return this.keys;
  }

  public void SetKeys(int[] val)
  {
    this.keys = val;
  }

  public int[] GetCache()
  {
    return this.cache;
  }

  public void SetCache(int[] val)
  {
    this.cache = val;
  }

  internal RectangleF GetClipBounds()
  {
    return this.clipBounds;
  }

  internal void SetClipBounds(RectangleF extents)
  {
    this.clipBounds = extents;
  }
}
