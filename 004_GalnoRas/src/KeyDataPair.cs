/*
 * Holds an algorithm term paired with an octet-string value. FromObject returns an existing
 * instance as is, parses a two-element sequence, or throws on anything else.
 */
using System;

internal sealed class KeyDataPair : AsnEncodable
{
	private readonly CssValueTerm algorithm;

	private readonly DerOctets2 data;

	private KeyDataPair(EncodableSequence sequence)
	{
		// Only exactly two elements are accepted: element 0 is read as the algorithm and element 1
		// as the data.
		if (sequence.GetCount() != 2)
		{
			throw new ArgumentException("Wrong number of elements in sequence", "seq");
		}
		algorithm = CssValueTerm.CreateFromObject(sequence[0]);
		data = DerOctets2.GetInstance(sequence[1]);
	}

	public KeyDataPair(CssValueTerm algorithm, byte[] data)
	{
		this.algorithm = algorithm;
		this.data = new BinaryPartWriter(data);
	}

	public static KeyDataPair FromObject(object obj)
	{
		if(obj is KeyDataPair)
			return (KeyDataPair)obj;
		
		var sequence = obj as EncodableSequence;
		if(null != sequence)
			return new KeyDataPair(sequence);
		
		throw new ArgumentException("Unknown object in factory: " + obj.GetType().FullName, "obj");
	}

	public CssValueTerm GetAlgorithm()
	{
		return algorithm;
	}

	public byte[] GetData()
	{
		return data.GetEncoded();
	}

	public override PdfObject GetContent()
	{
		// Emits algorithm then data, the same order the sequence constructor reads.
		return new DerSequence(algorithm, data);
	}
}
