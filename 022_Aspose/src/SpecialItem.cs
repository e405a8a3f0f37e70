/// <summary>
/// Adds no members; behaves as LayoutElementBase under a distinct type.
/// </summary>
internal class SpecialItem : LayoutElementBase
{
}
