/*
 * Holds an ID string that has passed a name check, exposes it as a fragment link, prints as "#"
 * plus the ID, and delegates both equality overloads to SelectorEqualityComparer.
 */
using System;

/// <summary>
/// Identifies a fragment by its ID.
/// </summary>
sealed class FragmentId : IIdentifierItem, IEquatableLink, IEquatable<IEquatableLink>, IEquatable<FragmentId>
{
	readonly string idValue;

	public FragmentId(string id)
	{
		// The ID is validated once, here, so every instance holds a name accepted by IsValidName
		// with the false flag.
		if (!CssIdentifiers2.IsValidName(id, false))
		{
			throw new ArgumentException(String.Format("Specified ID value '{0}' is invalid", id), "idValue");
		}

		this.idValue = id;
	}

	public string Identifier()
	{
		return this.idValue;
	}

	public PackedQuad Link()
	{
		return PackedQuad.Fragment;
	}

	public override string ToString()
	{
		return "#" + this.idValue;
	}

	#region IEquatable impl

	/// <summary>
	/// Comparing against the interface type uses a comparer instance, while the typed overload uses
	/// its static AreEqual.
	/// </summary>
	public bool Equals(IEquatableLink other)
	{
		var c = new SelectorEqualityComparer();
		return c.Equals(this, other);
	}

	public bool Equals(FragmentId other)
	{
		return SelectorEqualityComparer.AreEqual((IIdentifierItem)this, (IIdentifierItem)other);
	}

	#endregion
}
