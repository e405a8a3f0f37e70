/// <summary>
/// Generic interpolation: transforms one value, or blends two or four by a float amount.
/// </summary>
internal interface IInterpolator<T>
{
    T Interpolate(T value);
    T Blend(T first, T second, float amount);
    T BlendFour(T first, T second, T third, T fourth, float amount);
}
