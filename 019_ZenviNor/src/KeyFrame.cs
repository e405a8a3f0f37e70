/// <summary>
/// Pairs a float weight with a value of type T; both fields stay writable.
/// </summary>
internal struct KeyFrame<T>
{
    internal float weight;

    internal T value;

    internal KeyFrame(float weight, T value)
    {
        this.weight = weight;
        this.value = value;
    }
}
