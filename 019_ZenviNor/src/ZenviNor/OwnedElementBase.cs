/*
 * Base for elements that keep the owner given at construction and must implement their own
 * ToString.
 */
namespace ZenviNor
{
	internal abstract class OwnedElementBase
	{
		private ElementKind2 owner;
		public abstract override string ToString();
		protected OwnedElementBase(ElementKind2 cadEntityBase)
		{
			owner = cadEntityBase;
		}
		public ElementKind2 GetOwner()
		{
			return this.owner;
		}
	}
}
