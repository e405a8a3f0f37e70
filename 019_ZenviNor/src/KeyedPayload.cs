/*
 * Immutable pairing of a Guid key with an arbitrary payload object, both fixed at construction.
 */
using System;

internal sealed class KeyedPayload
{
private readonly Guid key;
private readonly object payload;
public KeyedPayload(Guid key, object payload)
	{this.key = key;this.payload = payload;}
public Guid GetKey()
	{return this.key;}
public object GetPayload()
	{return this.payload;}
}
