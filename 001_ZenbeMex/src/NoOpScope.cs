using System;

/// <summary>
/// Scope that does nothing.
/// </summary>
internal sealed class NoOpScope : IDisposable
{
    public NoOpScope()
    {
    }

    /// <summary>
    /// The dimension argument is ignored; every call returns a new scope that does nothing.
    /// </summary>
    public static NoOpScope Begin(DimensionBase dimension)
    {
        return new NoOpScope();
    }

    /// <summary>
    /// Normally does nothing
    /// </summary>
    public void Dispose()
    {}

    /// <summary>
    /// All arguments are ignored.
    /// </summary>
    internal void Apply(Dimensions2 dimensions, int first, int second, int third, int fourth)
    {
    }
}
