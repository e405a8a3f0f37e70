/// <summary>
/// Wraps an attribute set so it can be treated as a SerializableBase. The constructors build the
/// set from an identifier/value pair placed in a DER sequence, from one OperandPair or from an
/// array of them. FromObject adapts other objects. The accessors count the items and wrap them back
/// as OperandPair, and GetIdentity returns the underlying set itself.
/// </summary>
internal sealed class ExpressionSequence : SerializableBase
{
	private ExpressionSequence(AttributeSet2 set)
	{
		this.items = set;
	}

	public ExpressionSequence(ObjectIdentifier identifier, SerializableBase value)
	{
		SerializableBase[] values = new SerializableBase[]
		{
			identifier,
			value
		};
		this.items = new RecordList(new DerSequence(values));
	}

	public ExpressionSequence(OperandPair pair)
	{
		this.items = new RecordList(pair);
	}

	public ExpressionSequence(OperandPair[] pairs)
	{
		this.items = new RecordList(pairs);
	}

	/// <summary>
	/// An existing ExpressionSequence is returned as the same instance, and null input gives null
	/// rather than an empty sequence.
	/// </summary>
	public static ExpressionSequence FromObject(object value)
	{
		if (value is ExpressionSequence)
		{
			return (ExpressionSequence)value;
		}
		if (value != null)
		{
			return new ExpressionSequence(AttributeSet2.acko(value));
		}
		return null;
	}

	public bool HasMultiple()
	{
		return this.items.mmm() > 1;
	}

	public int GetCount()
	{
		return this.items.mmm();
	}

	public OperandPair GetFirst()
	{
		if (this.items.mmm() == 0)
		{
			return null;
		}
		return OperandPair.Wrap(this.items[0]);
	}

	public OperandPair[] ToArray()
	{
		int num = this.items.mmm();
		// The size num - 1 + 1 equals the item count; for an empty set the loop does not run and
		// an empty array is returned.
		OperandPair[] array = new OperandPair[num - 1 + 1];
		int num2 = 0;
		int num3 = num - 1;
		for (int i = num2; i <= num3; i++)
		{
			array[i] = OperandPair.Wrap(this.items[i]);
		}
		return array;
	}

	public override Asn1Object GetIdentity()
	{
		return this.items;
	}

	private readonly AttributeSet2 items;
}
