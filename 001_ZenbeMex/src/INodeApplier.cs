/// <summary>
/// Declares a flush and an apply step that takes a CompositeNode together with an IPhaseHandler.
/// </summary>
internal interface INodeApplier
{
    void Flush();
    void ApplyTo(ZenbeMex.CompositeNode node, IPhaseHandler handler);
}
