/*
 * Combines five inherited interfaces and adds a method returning child nodes as an array.
 */
#nullable disable
internal interface ICompositeSource : IMeshElement, IContextFactory, IWeighted, IMeasurable, IPoint3DProvider
{
  ICadNode[] GetChildren();
}
