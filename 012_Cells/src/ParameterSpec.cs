/*
 * Holds a pair made of a key and a header, built either from a two-element set or from the parts
 * directly. GetIdentity writes both back as a DER sequence in that order (key first, header
 * second), which matches the order the set constructor reads them.
 */
using System;

internal sealed class ParameterSpec : SerializableBase
{
	private readonly AlternateKey fieldType;

	private readonly Header values;

	private ParameterSpec(ElementSet vals)
	{
		// Any other element count is rejected, so both fields are always set when this constructor
		// returns.
		if (vals.Count() != 2)
		{
			throw new ArgumentException("Field -> Array length should be 2", "vals");
		}
		this.fieldType = AlternateKey.GetInstance(vals[0]);
		this.values = Header.GetInstance(vals[1]);
	}

	public ParameterSpec(AlternateKey fldType, BigNumber2 array)
	{
		this.fieldType = fldType;
		this.values = new Header(array);
	}

	public ParameterSpec(AlternateKey fldType, Header array)
	{
		this.fieldType = fldType;
		this.values = array;
	}

	/// <summary>
	/// An existing instance is returned as is; anything that is neither this type nor an element
	/// set throws.
	/// </summary>
	public static ParameterSpec FromObject(object o)
	{
		if (o is ParameterSpec)
		{
			return (ParameterSpec)o;
		}
		if (o is ElementSet)
		{
			return new ParameterSpec((ElementSet)o);
		}
		throw new ArgumentException("Invalid liicense field: " + StreamUtil.GetTypeName(o), "o");
	}

	public AlternateKey FirstElement()
	{
		return this.fieldType;
	}

	public Header SecondElement()
	{
		return this.values;
	}

	public override Asn1Object GetIdentity()
	{
		return new DerSequence(new SerializableBase[]
		{
			this.fieldType,
			this.values
		});
	}
}
