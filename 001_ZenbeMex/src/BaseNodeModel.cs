/// <summary>
/// Abstract FieldElement subtype that declares no members of its own.
/// </summary>
internal abstract class BaseNodeModel : FieldElement
{
}
