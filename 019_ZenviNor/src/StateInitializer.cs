/// <summary>
/// Moves the context's host bounds into its transform, cloning them when no transform exists or
/// adding them to the existing one, then resets host bounds and base matrix.
/// </summary>
internal sealed class StateInitializer : ElementOperation
{
    protected override void ApplyTo(FileCacheKey a, DeviceContext b)
    {
        if (b.GetTransform() == null)
            b.SetTransform(b.GetHostBounds().Clone());
        else
            b.GetTransform().Add(b.GetHostBounds());
        b.SetHostBounds(new StoreHandle());
        b.SetBaseMatrix(new AffineMatrix8());
    }
}
