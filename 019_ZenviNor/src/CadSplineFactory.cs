using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Creates <see cref="CadSpline"/> entities.
/// </summary>
internal sealed class CadSplineFactory : ICadEntityProvider
{
    /// <summary>
    /// Returns a new, empty spline on each call.
    /// </summary>
    public CadEntityBase GetCadEntity()
    {
        return new CadSpline();
    }
}
