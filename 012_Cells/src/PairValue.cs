/*
 * Holds an algorithm parameter with a set of header elements, and writes both back as a
 * two-element DER sequence. FromObject returns an existing instance as is, returns null for null,
 * and otherwise parses a set whose first entry is the algorithm and whose second holds the
 * elements.
 */
using System;
using System.Collections;

internal sealed class PairValue : SerializableBase
{
    private readonly AlgorithmParameter algorithm;
    private readonly ElementSet elements;

    public PairValue(AlgorithmParameter algorithm, ElementCollection items)
    {
        this.algorithm = algorithm;
        elements = new DerSequence(items);
    }

    private PairValue(ElementSet dataArray)
    {
        // Any count other than exactly two is rejected, and the message gives the actual count.
        if (dataArray.Count() != 2)
        {
            string exStr = "Invalid array length: ";
            throw new ArgumentException(exStr + dataArray.Count().ToString(), "dataArray");
        }
        algorithm = AlgorithmParameter.FromObject(dataArray[0]);
        elements = ElementSet.FromObject(dataArray[1]);
    }

    /// <summary>
    /// Only BigNumber2 and int entries become headers; any other entry, null included, matches
    /// neither type test and throws ArgumentException.
    /// </summary>
    private static ElementCollection ToElementCollection(IList items)
    {
		object item;
		ElementCollection cpl = new ElementCollection();
        foreach(var ii in items)
        {
			if ((item = ii) is BigNumber2)
			{
				var cls = new Header((BigNumber2) item);
				cpl.Add(cls);
			}
			else if (item is int)
				cpl.Add(new Header((int) item));	
			else
				throw new ArgumentException();
		}
		return cpl;
	}

    public static PairValue FromObject(object obj)
    {
        return obj is PairValue ? (PairValue)obj : (obj == null ? null : new PairValue(ElementSet.FromObject(obj)));
    }

    public AlgorithmParameter GetFirstItem()
    {
        return algorithm;
    }

    public Header[] ToElementArray()
    {
        Header[] ret = new Header[elements.Count()];
        for (int i = 0; i != elements.Count(); ++i)
        {
            ret[i] = Header.FromObject(elements[i]);
        }
        return ret;
    }

    public override Asn1Object GetIdentity()
    {
        return new DerSequence(new SerializableBase[]
		{
			algorithm,
			elements
		});
    }
}
