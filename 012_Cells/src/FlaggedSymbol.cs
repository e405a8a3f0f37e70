/*
 * Base for symbols that keep an owner object and two indices, and store boolean state as bits in
 * sjj. Bit 128 backs ldd, bit 256 IsExported and bit 512 IsLocked.
 */
using System;
using System.Xml.XPath;
using System.Runtime.CompilerServices;

internal abstract class FlaggedSymbol : SymbolBase
{
	protected readonly IPdfValue owner;
	protected int firstIndex;
	protected int secondIndex;

	public FlaggedSymbol(ModuleHandle f, ValueKind w, IPdfValue obj, int index, int version, bool isExported,
			   bool isLocked)
		: base(f, w)
	{
		owner = obj;
		firstIndex = index;
		secondIndex = version;

		// Bits are only ever set here, so any bits the base constructor put in sjj are kept.
		if (isExported)
			sjj |= 256;

		if (isLocked)
			sjj |= 512;
	}

	/// <summary>
	/// Copies the owner and both indices from obj. The flag bits are not copied here.
	/// </summary>
	protected FlaggedSymbol(FlaggedSymbol obj, int copiedTo) : base(copiedTo)
	{
		owner = obj.owner;
		firstIndex = obj.firstIndex;
		secondIndex = obj.secondIndex;
	}

	public override bool ldd
	{
		get { return ((sjj & 128) != 0); }
		set { this.sjk(128, value); }
	}

	public override IPdfValue DeclaringType
	{
		get { return (this.owner); }
	}

	public override IPdfValue ContainingType
	{
		get { return (this.owner); }
	}

	public override bool IsOwnedBy(IPdfValue value)
	{
		return SymbolBase.sjk(value, this.owner);
	}

	public override bool IsExported
	{ get { return ((sjj & 256) != 0); } }

	public override bool IsLocked
	{ get { return ((sjj & 512) != 0); } }
}
