/// <summary>
/// CAD node combining several element roles with adding and listing children.
/// </summary>
internal interface ICadNode : IMeshElement, IContextFactory, IScalarValue3, IMeasurable, IEffectApplier
{
    void AddChild(IMeshElement child);
    IMeshElement[] GetChildren();
}
