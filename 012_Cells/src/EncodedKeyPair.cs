/*
 * Holds an algorithm value and optional parameters. They are read from a sequence whose first
 * element must be the integer 3. GetInstance accepts an existing instance, or anything
 * ElementSet.FromObject takes, and returns null for null. GetIdentity writes the same layout back.
 */
using System;

internal sealed class EncodedKeyPair : SerializableBase
{
	private readonly ColorMap algorithm;

	private readonly fff parameters;

	[global::System.Obsolete("Use 'GetInstance' instead")]
	public EncodedKeyPair(ElementSet sequence)
	{
		if (Header.GetInstance((object)sequence[0]).IntValue() != 3)
		{
			throw new ArgumentException(StringPool.Lookup(-188349401));
		}
		algorithm = ColorMap.aodr((object)sequence[1]);
		// The third element is optional; without it, parameters stays null.
		if (sequence.Count() == 3)
		{
			parameters = fff.ayqu((object)sequence[2]);
		}
	}

	public EncodedKeyPair(ColorMap algorithm, fff parameters)
	{
		this.algorithm = algorithm;
		this.parameters = parameters;
	}

	public static EncodedKeyPair GetInstance(object obj)
	{
		if (obj is EncodedKeyPair)
		{
			return (EncodedKeyPair)obj;
		}
		if (obj != null)
		{
			return new EncodedKeyPair(ElementSet.FromObject(obj));
		}
		return null;
	}

	public ColorMap GetAlgorithm()
	{
		return algorithm;
	}

	public fff GetParameters()
	{
		return parameters;
	}

	public override Asn1Object GetIdentity()
	{
		ElementCollection collection = new ElementCollection(new SerializableBase[] { new Header(3), algorithm });
		collection.xha(new SerializableBase[] { parameters });
		return new NodeWrapper(collection);
	}
}
