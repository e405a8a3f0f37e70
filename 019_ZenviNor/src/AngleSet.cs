/// <summary>
/// Class to hold parameters
/// </summary>
sealed class AngleSet : GraphicsContext
{
    private float _first;
    private float _second;
    private float _third;
    private bool _flag;

    /// <summary>
    /// The arguments are stored crosswise: x becomes the second value and y the first. The third
    /// value and the flag are not set here, so they stay 0 and false until SetThird and SetFlag are
    /// called.
    /// </summary>
    public AngleSet(float x, float y, bool isVertex)
    {
        this.SetSecond(x);
        this.SetFirst(y);
    }

    public float GetFirst()
    {
        return _first;
    }

    public void SetFirst(float value)
    {
        _first = value;
    }

    public float GetSecond()
    {
        return _second;
    }

    public void SetSecond(float value)
    {
        _second = value;
    }

    public float GetThird()
    {
        return _third;
    }

    public void SetThird(float value)
    {
        _third = value;
    }

    public bool GetFlag()
    {
        return _flag;
    }

    public void SetFlag(bool value)
    {
        _flag = value;
    }
}
