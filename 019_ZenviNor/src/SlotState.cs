/// <summary>
/// Defines the <see cref="SlotState" />
/// </summary>
internal sealed class SlotState
{
    /// <summary>
    /// Defines the first
    /// </summary>
    private int first;

    /// <summary>
    /// Defines the second
    /// </summary>
    private int second;

    /// <summary>
    /// Defines the third
    /// </summary>
    private int third;

    /// <summary>
    /// Initializes a new instance of the <see cref="SlotState"/> class.
    /// </summary>
    /// <param name="length">The <see cref="int"/></param>
    internal SlotState(int length)
    {
        // Only the first value is set at construction; the second and third start at zero until
        // their setters are called.
        SetFirst(length);
    }

    /// <summary>
    /// The GetFirst
    /// </summary>
    /// <returns>The <see cref="int"/></returns>
    internal int GetFirst() => first;

    /// <summary>
    /// The SetFirst
    /// </summary>
    /// <param name="length">The <see cref="int"/></param>
    private void SetFirst(int length)
    {
        // The first value has a private setter, so it is fixed once the constructor has run.
        first = length;
    }

    /// <summary>
    /// The GetSecond
    /// </summary>
    /// <returns>The <see cref="int"/></returns>
    internal int GetSecond()
    {
        return second;
    }

    /// <summary>
    /// The SetSecond
    /// </summary>
    /// <param name="value">The <see cref="int"/></param>
    internal void SetSecond(int value) => second = value;

    /// <summary>
    /// The GetThird
    /// </summary>
    /// <returns>The <see cref="int"/></returns>
    internal int GetThird()
    {
        return third;
    }

    /// <summary>
    /// The SetThird
    /// </summary>
    /// <param name="value">The <see cref="int"/></param>
    internal void SetThird(int value)
    {
        third = value;
    }
}
