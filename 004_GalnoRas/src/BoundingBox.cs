/// <summary>
/// Holds an integer x, y, width and height as a mutable box with getter and setter pairs. All four
/// start at zero, and no setter checks its value, so negative sizes are kept as given.
/// </summary>
internal sealed class BoundingBox
{
    private int x;
    private int y;
    private int width;
    private int height;

    internal int GetX()
    {
      return this.x;
    }

    internal void SetX(int value)
    {
      this.x = value;
    }

    internal int GetY()
    {
      return this.y;
    }

    internal void SetY(int value)
    {
      this.y = value;
    }

    internal int GetWidth()
    {
      return this.width;
    }

    internal void SetWidth(int value)
    {
      this.width = value;
    }

    internal int GetHeight()
    {
      return this.height;
    }

    internal void SetHeight(int value)
    {
      this.height = value;
    }
}
