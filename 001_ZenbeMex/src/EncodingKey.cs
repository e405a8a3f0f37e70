/*
 * Key identified by two ushort code arrays and a name, tagged KeyKind.EncodingPair, with a
 * ResourceKind that defaults to None. Equality against object or KeyBase narrows to EncodingKey
 * and defers to the typed Equals. The hash covers bofu() plus all three fields.
 */
using System;
using System.Diagnostics;

internal sealed partial class EncodingKey : KeyBase, IEquatable<EncodingKey>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ushort[] leftCodes;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ushort[] rightCodes;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string name;

	public EncodingKey(ushort[] left, ushort[] right, string keyName)
		: this(left, right, keyName, ResourceKind.None)
	{
	}

	public EncodingKey(ushort[] left, ushort[] right, string keyName, ResourceKind resourceKind)
		: base(KeyKind.EncodingPair, resourceKind)
	{
		// Every argument is required; a null throws ArgumentNullException before any later field
		// is set.
		leftCodes = left ?? throw new System.ArgumentNullException(StringTable.cgza(1246194510));
		rightCodes = right ?? throw new System.ArgumentNullException(StringTable.cgza(1246194491));
		name = keyName ?? throw new System.ArgumentNullException(StringTable.cgza(1246194480));
	}

	/// <summary>
	/// Returns the stored array itself rather than a copy, and GetRightCodes does the same.
	/// </summary>
	public ushort[] GetLeftCodes()
	{
		return leftCodes;
	}

	public ushort[] GetRightCodes()
	{
		return rightCodes;
	}

	public string GetName()
	{
		return name;
	}

	public override bool Equals(KeyBase other)
	{
		var key = other as EncodingKey;
		// The as cast yields null for a null argument or any other KeyBase subtype, which gives
		// false.
		return key != null && Equals(key);
	}

	public override bool Equals(object other)
	{
		var key = other as EncodingKey;
		return key != null && Equals(key);
	}

	public override int GetHashCode()
	{
		return HashHelper2.ztk(bofu(), GetLeftCodes(), GetRightCodes(), GetName());
	}
}
