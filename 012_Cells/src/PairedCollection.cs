/*
 * Holds a required set of ArgumentPairFunction items and an optional set of FunctionExpression
 * items, and converts between that pair and a sequence. The public constructors build it from
 * arrays or from type-checked enumerables, FromObject rebuilds it from a parsed ElementSet, the
 * To...Array methods turn the stored sets back into typed arrays, and GetIdentity writes both sets
 * into a new DerSequence.
 */
using System;
using System.Collections;

internal sealed class PairedCollection : SerializableBase
{
	private readonly ElementSet primary;

	private readonly ElementSet secondary;

	private PairedCollection(ElementSet set)
	{
		if (set == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188335428));
		}
		// A parsed set must hold one or two elements, and each element is read back as a set
		// through its identity.
		if (set.Count() < 1 || set.Count() > 2)
		{
			throw new ArgumentException(StringPool.Lookup(-188232360) + set.Count().ToString(), StringPool.Lookup(-188335487));
		}
		primary = ElementSet.FromObject(set[0].GetIdentity());
		if (set.Count() > 1)
		{
			secondary = ElementSet.FromObject(set[1].GetIdentity());
		}
	}

	public PairedCollection(ArgumentPairFunction[] first, params FunctionExpression[] second)
	{
		if (first == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188335478));
		}
		primary = new DerSequence(first);
		// Because second is params, a call with no extra arguments passes an empty array, so
		// secondary becomes an empty sequence; only an explicit null leaves it null.
		if (second != null)
		{
			secondary = new DerSequence(second);
		}
	}

	public PairedCollection(IEnumerable first, IEnumerable second)
	{
		if (first == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188335457));
		}
		// Every element is type-checked before anything is stored, so a bad input leaves no partly
		// built instance.
		if (!ReaderHelper.AllOfType(first, typeof(ArgumentPairFunction)))
		{
			throw new ArgumentException(StringPool.Lookup(-188341052), StringPool.Lookup(-188334752));
		}
		primary = new DerSequence(ElementCollection.FromEnumerable(first));
		if (second != null)
		{
			if (!ReaderHelper.AllOfType(second, typeof(FunctionExpression)))
			{
				throw new ArgumentException(StringPool.Lookup(-188334731), StringPool.Lookup(-188334815));
			}
			secondary = new DerSequence(ElementCollection.FromEnumerable(second));
		}
	}

	public static PairedCollection FromObject(object value)
	{
		// null returns null, and an existing instance is returned unchanged.
		if (value == null || value is PairedCollection)
		{
			return (PairedCollection)value;
		}
		if (value is ElementSet)
		{
			return new PairedCollection((ElementSet)value);
		}
		throw new ArgumentException(StringPool.Lookup(-188334806) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188334610));
	}

	public ArgumentPairFunction[] ToPrimaryArray()
	{
		ArgumentPairFunction[] array = new ArgumentPairFunction[primary.Count()];
		for (int i = 0; i < primary.Count(); i++)
		{
			array[i] = ArgumentPairFunction.FromObject(primary[i].GetIdentity());
		}
		return array;
	}

	public FunctionExpression[] ToSecondaryArray()
	{
		// Returns null, not an empty array, when no second set was given.
		if (secondary == null)
		{
			return null;
		}
		FunctionExpression[] array = new FunctionExpression[secondary.Count()];
		for (int i = 0; i < secondary.Count(); i++)
		{
			array[i] = FunctionExpression.FromObject(secondary[i].GetIdentity());
		}
		return array;
	}

	public override Asn1Object GetIdentity()
	{
		ElementCollection collection = new ElementCollection(new SerializableBase[1] { primary });
		collection.AddOptional(new SerializableBase[1] { secondary });
		return new DerSequence(collection);
	}
}
