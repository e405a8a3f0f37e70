/*
 * Pairs an optional AreaReference with an ElementSet, parsed from a one- or two-item sequence and
 * written back as a DerSequence by GetIdentity. FromObject passes null and existing instances
 * through, parses an ElementSet and throws for any other type.
 */
using System;
#pragma warning disable CS0626

internal sealed class ParameterizedInvocation : SerializableBase
{
	private readonly AreaReference reference;

	private readonly ElementSet elements;

	private ParameterizedInvocation(ElementSet sequence)
	{
		// With two items the first is the reference and the second the elements. With one item
		// only the elements are set and the reference stays null. Any other count throws, with the
		// count in the message.
		switch (sequence.Count())
		{
		default:
			throw new ArgumentException(StringPool.Lookup(-188232360) + sequence.Count());
		case 2:
			reference = AreaReference.aajr((object)sequence[0]);
			elements = ElementSet.FromObject((object)sequence[1]);
			break;
		case 1:
			elements = ElementSet.FromObject((object)sequence[0]);
			break;
		}
	}

	public ParameterizedInvocation(AreaReference reference, ElementSet elements)
	{
		this.reference = reference;
		this.elements = elements;
	}

	public static ParameterizedInvocation FromObject(object obj)
	{
		if (obj == null || obj is ParameterizedInvocation)
		{
			return (ParameterizedInvocation)obj;
		}
		if (obj is ElementSet)
		{
			return new ParameterizedInvocation((ElementSet)obj);
		}
		throw new ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188347676));
	}

	public override Asn1Object GetIdentity()
	{
		ElementCollection collection = new ElementCollection();
		// The reference goes in through xha and the elements through xgz, in that order. A null
		// reference is passed on as it is.
		collection.xha(new SerializableBase[1] { reference });
		collection.xgz((SerializableBase)elements);
		return new DerSequence(collection);
	}

	public AreaReference GetFirst()
	{
		return reference;
	}

	public hwe[] BuildElements()
	{
		// Each element is converted with hwe.boru in order, so the array matches the ElementSet by
		// index.
		hwe[] array = new hwe[elements.Count()];
		for (int index = 0; index < elements.Count(); index++)
		{
			hwe element = hwe.boru(elements[index]);
			array[index] = element;
		}
		return array;
	}
}
