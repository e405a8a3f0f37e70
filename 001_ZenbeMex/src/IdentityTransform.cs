/// <summary>Scaler that returns values unchanged.</summary>
internal sealed class IdentityTransform : IScaler
{
    /// <summary>
    /// Holds no state, so any instance behaves the same.
    /// </summary>
    public IdentityTransform()
    {
    }

    public double Scale(double value)
    {
        return value;
    }
}
