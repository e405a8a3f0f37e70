/*
 * Immutable record of an identifier, a ValueKind12 and a descriptor; the constructor rejects, with
 * an ArgumentException, any descriptor whose GetFlag returns false.
 */
using System;

internal sealed class TagBinding
{
	private readonly long identifier;

	private readonly ValueKind12 kind;

	private readonly FlaggedEquatable descriptor;

	public TagBinding(long identifier, ValueKind12 kind, FlaggedEquatable descriptor)
	{
		if (!descriptor.GetFlag())
		{
			throw new ArgumentException(StringPool.Lookup(-188290310), StringPool.Lookup(-188290343));
		}
		this.identifier = identifier;
		this.kind = kind;
		this.descriptor = descriptor;
	}

	public long GetIdentifier()
	{
		return this.identifier;
	}

	public ValueKind12 GetKind()
	{
		return this.kind;
	}

	public FlaggedEquatable GetDescriptor()
	{
		return this.descriptor;
	}
}
