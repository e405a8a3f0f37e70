/*
 * Holds a fixed owner reference, a mutable tag object and enabled and visible flags for a
 * configurable entity. The tag accessors and the stream read and write hooks are virtual. The base
 * hooks read and write nothing, so any persisted state comes only from subclass overrides.
 */
using System.Runtime.CompilerServices;

namespace ZenviNor
{
	internal class OwnedStateHolder : IConfigurableEntity, IEntityBase
	{
		/// <summary>
		/// Set once by the constructor and returned by GetProperties; a null owner is stored as
		/// given.
		/// </summary>
		private readonly OwnerRef2 owner;

		protected object state;

		/// <summary>
		/// Both flags start false until their setters are called.
		/// </summary>
		private bool enabled;

		private bool visible;

		public OwnedStateHolder(OwnerRef2 owner)
		{
			this.owner = owner;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public OwnerRef2 GetProperties()
		{
			return owner;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public virtual object GetTag()
		{
			return state;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public virtual void SetTag(object value)
		{
			state = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsEnabled()
		{
			return enabled;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetEnabled(bool value)
		{
			enabled = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsVisible()
		{
			return visible;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetVisible(bool value)
		{
			visible = value;
		}

		public virtual void ReadState(System.IO.BinaryReader reader)
		{
		}

		public virtual void WriteState(System.IO.BinaryWriter writer)
		{
		}
	}
}
