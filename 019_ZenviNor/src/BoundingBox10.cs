/// <summary>
/// Holds a rectangle given by its left, top, right and bottom edges, plus clipped and filled flags,
/// all fixed by the constructor. Only the selected flag can change after construction, through
/// SetIsSelected, and it starts false. The getters return the stored values as given, with no check
/// or reordering, so a box built with left greater than right keeps it that way.
/// </summary>
internal sealed class BoundingBox10
{
    private readonly int  right;
    private readonly int  bottom;
    private readonly int  left;
    private readonly int  top;
    private readonly bool isClipped;
    private readonly bool isFilled;
    private bool          isSelected;

    public BoundingBox10(int left, int top, int right, int bottom, bool isClipped, bool isFilled)
    {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
        this.isClipped = isClipped;
        this.isFilled = isFilled;
    }

    public int GetLeft()
    {
        BoundingBox10 self = this;
        return self.left;
    }

    public int GetTop()
    {
        BoundingBox10 self = this;
        return self.top;
    }

    public int GetRight()
    {
        BoundingBox10 self = this;
        return self.right;
    }

    public int GetBottom()
    {
        BoundingBox10 self = this;
        return self.bottom;
    }

    public bool GetIsClipped()
    {
        BoundingBox10 self = this;
        return self.isClipped;
    }

    public bool GetIsFilled()
    {
        BoundingBox10 self = this;
        return self.isFilled;
    }

    public bool GetIsSelected()
    {
        BoundingBox10 self = this;
        return self.isSelected;
    }

    public void SetIsSelected(bool value)
    {
        isSelected = value;
    }
}
