/*
 * Gives a typed view of an element set: the last element becomes a bit string, and each earlier
 * element fills one of two slots. GetIdentity puts the same fields back together as a DerSequence.
 */
using System;
using System.IO;
using System.Security;
using System.Windows.Forms;
using System.Xml.Serialization;
using Aspose.Cells.GridDesktop;

internal sealed class ChartSeriesGroup : SerializableBase
{
	private readonly Algorithm algorithm;

	private readonly ArgumentPair arguments;

	private readonly DerBitString bitString;

	private ChartSeriesGroup(ElementSet elements)
	{
		int last = elements.Count() - 1;
		DerBitString obj = DerBitString.FromObject(elements[last]);
		this.bitString = obj;
		// Walking backwards means the lowest-indexed element wins whenever several elements fill
		// the same slot. An empty Source goes to algorithm, and any other Source goes to
		// arguments.
		for (int i = last - 1; i >= 0; i--)
		{
			Source source = (Source)(object)elements[i];
			if (source.GetCount() == 0)
			{
				this.algorithm = Algorithm.cbac(source, true);
			}
			else
			{
				this.arguments = ArgumentPair.Create(source, true);
			}
		}
	}

	public static ChartSeriesGroup FromObject(object value)
	{
		if (value is ChartSeriesGroup)
		{
			return (ChartSeriesGroup)value;
		}
		if (value is ElementSet)
		{
			return new ChartSeriesGroup((ElementSet)value);
		}
		// Any value that is neither this type nor an ElementSet is rejected, and the message
		// includes its type name.
		throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188233545));
	}

	public Algorithm GetPrimary()
	{
		return this.algorithm;
	}

	public ArgumentPair GetSecondary()
	{
		return this.arguments;
	}

	public override Asn1Object GetIdentity()
	{
		ElementCollection collection = new ElementCollection();
		collection.xgz(true, 0, this.algorithm);
		collection.xgz(true, 1, this.arguments);
		collection.xgz(this.bitString);
		return new DerSequence(collection);
	}
}
