/*
 * Holds a required Formula and optional ShapeOptions and converts them to and from an ASN.1
 * sequence. Create turns a tagged Source into an ElementSet for Parse, which builds an instance
 * from it. GetIdentity writes the formula first, passes the options to xgz with true and 0, and
 * wraps the result in a DerSequence.
 */
using System;

internal sealed class FormulaBinding : SerializableBase
{
	private readonly Formula formula;

	private readonly ShapeOptions options;

	public FormulaBinding(Formula formula, ShapeOptions options)
	{
		if (formula == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188350322));
		}
		this.formula = formula;
		this.options = options;
	}

	private FormulaBinding(ElementSet seq)
	{
		this.formula = Formula.kza(seq[0]);
		// Options are read only when the sequence has exactly two elements; otherwise they stay
		// null.
		if (seq.Count() == 2)
		{
			this.options = ShapeOptions.bnmc((Source)seq[1], true);
		}
	}

	public static FormulaBinding Create(Source obj, bool explicitTagging)
	{
		return Parse(ElementSet.FromAsn1Object(obj, explicitTagging));
	}

	public static FormulaBinding Parse(object obj)
	{
		// A null input returns null, and an existing instance is returned as it is.
		if (obj == null || obj is FormulaBinding)
		{
			return (FormulaBinding)obj;
		}
		if (obj is ElementSet)
		{
			return new FormulaBinding((ElementSet)obj);
		}
		throw new ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188350317));
	}

	public Formula GetFormula()
	{
		return this.formula;
	}

	public ShapeOptions GetOptions()
	{
		return this.options;
	}

	public override Asn1Object GetIdentity()
	{
		SerializableBase[] array = new SerializableBase[1];
		array[0] = this.formula;
		ElementCollection seq = new ElementCollection(array);
		seq.xgz(true, 0, this.options);
		return new DerSequence(seq);
	}
}
