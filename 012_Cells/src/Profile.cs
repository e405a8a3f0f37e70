/// <summary>
/// Field-only record that groups four interface-typed references, each null until assigned.
/// </summary>
internal sealed class Profile
{
    internal ICellSource Primary;

    internal IIndexMapper Secondary;

    internal IMetricTable Tertiary;

    internal IMetricReader Extra;
}
