/// <summary>
/// Names five tone curve kinds, from identity to gamma.
/// </summary>
internal enum ToneCurveType : int
{
    Identity = 0,
    Table = 1,
    Discrete = 2,
    Linear = 3,
    Gamma = 4,
}
