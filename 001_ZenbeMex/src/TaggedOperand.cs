using System;

/// <summary>
///  Immutable tagged value, which holds one of three kinds of operands.
/// </summary>
internal class TaggedOperand : DocumentHandleBase, IEncodableValue
{
	/// <summary>
	/// Kind is 0, 1 or 2 to match the public constructors. A null value is rejected.
	/// </summary>
	private TaggedOperand(int type, DocumentHandleBase obj)
	{
		this.kind = type;
		this.value = obj ?? throw new ArgumentNullException("obj");
	}

	public TaggedOperand(DocumentObjectWrapper wrapper) : this(0, wrapper)
    {
    }

    public TaggedOperand(Asn1Factory seq) : this(1, seq)
    {
    }

    public TaggedOperand(bool b) : this(2, OperandDoubleAdapter.ebdn(b))
    {
    }

	/// <summary>
	///  Converts an operand to a tagged operand.
	/// </summary>
	/// <param name="obj"> the operand. </param>
	/// <returns> the tagged operand or null. </returns>
	public static TaggedOperand FromOperand(DocumentHandleBase obj)
	{
		if (obj == null)
		{
			throw new ArgumentNullException("obj");
		}

		TaggedOperand ret = obj as TaggedOperand;
		if (ret != null)
		{
			return ret;
		}
		else
		{
			ValueSource2 tagObj = ValueSource2.bqrl(obj);

			// Only tag numbers 0 to 2 yield a value. Any other tag, or a failed conversion,
			// returns null.
			if (tagObj != null)
			{
				DocumentHandleBase value = GetTaggedValue(tagObj);
				if (value != null)
				{
					return new TaggedOperand(tagObj.bqrp(), value);
				}
			}

			return null;
		}
	}

	private static DocumentHandleBase GetTaggedValue(ValueSource2 tagObj)
	{
		if (tagObj.bqrl())
		{
			switch (tagObj.bqrp())
			{
				case 0:
					return DocumentObjectWrapper.csza(tagObj, true);
				case 1:
					return Asn1Factory.egce(tagObj, false);
				case 2:
					return OperandDoubleAdapter.ebdo(tagObj, false);
			}
		}

		return null;
	}

	public int GetKind()
	{
		return this.kind;
	}

	/// <summary>
	///  Return the tagged value.
	/// </summary>
	/// <returns> the value held by this instance. </returns>
	public DocumentHandleBase GetValue()
	{
		return this.value;
	}

	public override Asn1Object GetDataHandle()
	{
		// The kind becomes the tag number, matching the switch in GetTaggedValue, so FromOperand
		// can rebuild the operand.
		return new ExplicitTag(false, this.kind, this.value);
	}


	private readonly int kind;
	private readonly DocumentHandleBase value;
}
