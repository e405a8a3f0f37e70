/// <summary>
/// Holds a byte array and a ShapeKey options object on top of a LabeledDataEntry, and gives the
/// class value equality. The single-argument constructor leaves data null and options as a new
/// ShapeKey, while the copy constructor reuses the source's byte array instead of copying it.
/// Equals requires the exact same runtime type, then compares base state, options through
/// object.Equals and data through TextLayout2.ArraysEqual. GetHashCode mixes the same three parts
/// with the multiplier 397, using 0 for null options.
/// </summary>
internal class CompositeKey4 : LabeledDataEntry
{
	private byte[] data;

	private ShapeKey options = new ShapeKey();

	internal CompositeKey4(LabeledDataEntry source)
		: base(source)
	{
	}

	internal CompositeKey4(CompositeKey4 source)
		: base(source)
	{
		SetOptions(source.options);
		SetData(source.GetData());
	}

	internal ShapeKey GetOptions()
	{
		return options;
	}

	internal void SetOptions(ShapeKey value)
	{
		options = value;
	}

	internal byte[] GetData()
	{
		return data;
	}

	internal void SetData(byte[] value)
	{
		data = value;
	}

	protected bool IsEqualTo(CompositeKey4 other)
	{
		if (base.IsEqualTo(other))
		{
			bool optionsEqual = object.Equals(options, other.options);
			return optionsEqual && TextLayout2.ArraysEqual<byte>(data, other.data);
		}
		else
		{
			return false;
		}
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((CompositeKey4)obj);
	}

	public override int GetHashCode()
	{
		return (base.GetHashCode() * 397 ^ ((options != null) ? options.GetHashCode() : 0)) * 397 ^ ArrayHelper.GetArrayHashCode(data);
	}
}
