/// <summary>
/// Common base of the small value holders a TagCollection keeps; the holders carry all the values.
/// </summary>
internal abstract class BoundsBase
{
}
