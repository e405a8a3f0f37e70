using System;

/// <summary>
/// A sequence of a required value and an optional tagged value.
/// </summary>
internal sealed partial class PairSequence2 : DocumentHandleBase
{
	public PairSequence2(AsnValue first, AsnTaggedValue second)
	{
		// A null first value throws; the second value may be null.
		mFirst = first ?? throw new ArgumentNullException("caller");
		mSecond = second;
	}

	/// <summary>
	/// Null gives null, and an existing instance is returned as is. Anything else is parsed through
	/// ValueList2.GetInstance.
	/// </summary>
	public static PairSequence2 FromObject(object obj)
	{
		if (obj == null)
			return null;

		PairSequence2 instance = obj as PairSequence2;
		if (instance != null)
			return instance;

		return new PairSequence2(ValueList2.GetInstance(obj));
	}

	public static PairSequence2 FromEncoded(ValueSource2 obj, bool isExplicit)
	{
		return new PairSequence2(ValueList2.GetInstance(obj, isExplicit));
	}

	public static PairSequence2 FromDecoded(ValueSource2 obj, bool isExplicit)
	{
		return new PairSequence2(ValueList2.GetOptionalInstance(obj, isExplicit));
	}

	/// <summary>
	/// Gets the required value.
	/// </summary>
	public AsnValue GetFirst()
	{
		return mFirst;
	}

	/// <summary>
	/// Gets the optional tagged value.
	/// </summary>
	public AsnTaggedValue GetSecond()
	{
		return mSecond;
	}

	public override Asn1Object GetDataHandle()
	{
		ItemList v = new ItemList(2);
		v.Add(mFirst);
		// The second value is added as an optional tagged element with tag number 0, after the
		// required first value.
		v.AddOptionalTagged(true, 0, mSecond);
		return new ItemList2(v);
	}

	private readonly AsnValue mFirst;
	private readonly AsnTaggedValue mSecond;
}
