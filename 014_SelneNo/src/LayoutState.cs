/// <summary>
/// Holds mutable layout data on top of SizedFilter: X and Y positions as floats, an integer index
/// and an owning EffectBase2. Each field has a plain getter and setter with no checks, so any
/// value, a null owner included, is stored as given.
/// </summary>
internal sealed class LayoutState : SizedFilter
{
    private float positionX;
    private float positionY;
    private int index;
    private EffectBase2 owner;

    public LayoutState()
    {
    }

    public float GetPositionX()
    {
        return positionX;
    }

    public void SetPositionX(float positionX)
    {
        this.positionX = positionX;
    }

    public float GetPositionY()
    {
        return positionY;
    }

    public void SetPositionY(float positionY)
    {
        this.positionY = positionY;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int index)
    {
        this.index = index;
    }

    public EffectBase2 GetOwner()
    {
        return owner;
    }

    public void SetOwner(EffectBase2 owner)
    {
        this.owner = owner;
    }
}
