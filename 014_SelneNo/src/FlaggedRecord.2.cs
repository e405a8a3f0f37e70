/*
 * Record that gets and sets one boolean held by its base; the parameterless constructor starts it
 * false, and GetSignature returns a fixed value.
 */
using System.Runtime.CompilerServices;

[Configuration(FormatKind.Binary)]
[Label]
internal sealed class FlaggedRecord : FlagRecordBase
{
	public FlaggedRecord(bool a)
		: base(a)
	{
	}

	[DefaultConstructor]
	public FlaggedRecord()
		: this(a: false)
	{
	}

	public FlaggedRecord(byte[] a)
		: base(a)
	{
	}

	public bool GetFlag()
	{
		return dqdc;
	}

	public void SetFlag(bool a)
	{
		dqdc = a;
	}

	[SpecialName]
	public override int GetSignature()
	{
		return 1668047468;
	}
}
