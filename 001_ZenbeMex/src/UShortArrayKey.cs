/*
 * Key that wraps a non-null ushort array under a fixed ValueKind2. Both Equals overrides reduce to
 * Equals(UShortArrayKey), and the hash combines bofu() with the array through HashHelper.zti.
 */
using System;
using ZenbeMex;
using ZenbeMex.LowCode;
using ZenbeMex.XAttr;
using ZenbeMex.Tables;
internal sealed partial class UShortArrayKey : EquatableBase, System.IEquatable<UShortArrayKey>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ushort[] codeUnits;
	
	public UShortArrayKey(ushort[] units)
	: 
	this(units, default(ValueFlags)
	)
	{
	}

	public UShortArrayKey(ushort[] units, ValueFlags flags)
	: 
	base((ValueKind2
	)1969828150u, flags)
	{
		codeUnits = units ?? throw new System.ArgumentNullException("Points");
	}

	/// <summary>
	/// Returns the stored array itself, so writes to it reach this key.
	/// </summary>
	public ushort[] GetCodeUnits()
	{
		return codeUnits; 
	}

	public override bool Equals(EquatableBase other)
	{
		UShortArrayKey key;
		key = other as UShortArrayKey; 
		return key != null && Equals(key); 
	}

	public override bool Equals(object other)
	{
		UShortArrayKey key;
		key = other as UShortArrayKey; 
		return key != null && Equals(key); 
	}

	public override int GetHashCode()
	{
		return HashHelper.zti<ValueKind2, ushort[]>(bofu(), GetCodeUnits
		()); 
	}
}
