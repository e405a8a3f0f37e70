/// <summary>
/// Stores eight independent float values, an outer left, top, right and bottom plus a matching
/// inner set, each with its own getter and setter and no checks, so negative or inconsistent values
/// are kept exactly as given. All of them start at 0, because the constructor only calls the
/// EffectBase2 constructor. Nothing here relates the outer values to the inner ones or computes
/// anything from them; any such relation is left to callers.
/// </summary>
internal sealed class EdgeInsets: EffectBase2
{
    private float left;
    private float top;
    private float right;
    private float bottom;
    private float innerLeft;
    private float innerTop;
    private float innerRight;
    private float innerBottom;

    public EdgeInsets()
        : base()
    {
    }

    public float GetLeft()
    {
        return this.left;
    }

    public void SetLeft(float value)
    {
        this.left = value;
    }

    public float GetTop()
    {
        return this.top;
    }

    public void SetTop(float value)
    {
        this.top = value;
    }

    public float GetRight()
    {
        return this.right;
    }

    public void SetRight(float value)
    {
        this.right = value;
    }

    public float GetBottom()
    {
        return this.bottom;
    }

    public void SetBottom(float value)
    {
        this.bottom = value;
    }

    public float GetInnerLeft()
    {
        return this.innerLeft;
    }

    public void SetInnerLeft(float value)
    {
        this.innerLeft = value;
    }

    public float GetInnerTop()
    {
        return this.innerTop;
    }

    public void SetInnerTop(float value)
    {
        this.innerTop = value;
    }

    public float GetInnerRight()
    {
        return this.innerRight;
    }

    public void SetInnerRight(float value)
    {
        this.innerRight = value;
    }

    public float GetInnerBottom()
    {
        return this.innerBottom;
    }

    public void SetInnerBottom(float value)
    {
        this.innerBottom = value;
    }
}
