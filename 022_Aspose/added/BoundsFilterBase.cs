/// <summary>
/// The common base of its subclasses; they take nothing from it.
/// </summary>
internal abstract class BoundsFilterBase
{
}
