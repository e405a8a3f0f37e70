/*
 * Pairs an object identifier with optional parameters. Parse either returns an existing instance
 * or builds one from an ElementSet, and GetIdentity writes the pair back out as a DerSequence.
 */
using System;

internal sealed class IdentifiedValue : SerializableBase
{
	private readonly ObjectIdentifier algorithm;

	private readonly SerializableBase parameters;

	/// <summary>
	/// Element 0 becomes the identifier and element 1, when present, the parameters; any further
	/// elements are ignored.
	/// </summary>
	private IdentifiedValue(ElementSet elements)
	{
		algorithm = ObjectIdentifier.FromObject(elements[0]);
		if (elements.Count() > 1)
		{
			parameters = elements[1];
		}
	}

	public IdentifiedValue(ObjectIdentifier algorithm)
	{
		this.algorithm = algorithm;
		parameters = null;
	}

	public IdentifiedValue(ObjectIdentifier algorithm, SerializableBase parameters)
	{
		this.algorithm = algorithm;
		this.parameters = parameters;
	}

	public static IdentifiedValue Parse(object value)
	{
		object obj = value;
		if (!(obj is IdentifiedValue))
		{
			if (!(obj is ElementSet))
			{
				// Any other input, null included, ends here.
				throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188233485));
			}
			return new IdentifiedValue((ElementSet)value);
		}
		return (IdentifiedValue)value;
	}

	public ObjectIdentifier GetAlgorithm()
	{
		return algorithm;
	}

	public SerializableBase GetParameters()
	{
		return parameters;
	}

	public sealed override Asn1Object GetIdentity()
	{
		ElementCollection elements = new ElementCollection(new SerializableBase[1] { algorithm });
		elements.xha(new SerializableBase[1] { parameters });
		return new DerSequence(elements);
	}
}
