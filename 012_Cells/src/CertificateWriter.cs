/*
 * Collects certificate fields in a sink and then signs them. Execute adds the step's algorithm,
 * takes the assembled structure from the sink and writes its serialized bytes through the step's
 * transport stream. It then wraps the structure, the algorithm and the returned bytes (as a DER
 * bit string) into a CertificateData. Send and SendWithOptions reach Execute through a
 * ResourceLocator that carries the name from LoadKey, which is null until LoadKey runs. Reset
 * starts a fresh sink.
 */
using System;
using System.Collections;

internal sealed class CertificateWriter
{
	private ISink sink;

	private ObjectIdentifier algorithmId;

	private Algorithm algorithm;

	private string keyName;

	public CertificateWriter()
	{
		sink = new ISink();
	}

	public void Reset()
	{
		sink = new ISink();
	}

	public void WriteBytes(BigNumber2 value)
	{
		// Values whose anwl() is zero or negative are rejected before being wrapped in a Header.
		if (value.anwl() <= 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188448852), StringPool.Lookup(-188448867));
		}
		sink.afwz(new Header(value));
	}

	public void WriteItem(AlternateKey key)
	{
		sink.afwz(key);
	}

	public void WriteTimestamp(DateTime time)
	{
		sink.afwz(new PaintSource(time));
	}

	public void AppendTimestamp(DateTime time)
	{
		sink.afxa(new PaintSource(time));
	}

	public void AppendItem(AlternateKey key)
	{
		sink.afxa(key);
	}

	public void WriteRequest(FlaggedEquatable request)
	{
		try
		{
			sink.afwz(KeyEncoder.Encode(request));
		}
		catch (Exception arg)
		{
			// Any encoding failure surfaces as an ArgumentException with the original exception's
			// text appended.
			throw new ArgumentException(StringPool.Lookup(-188449178) + System.Convert.ToString(arg));
		}
	}

	public void LoadKey(string name)
	{
		keyName = name;
		try
		{
			ObjectIdentifier identifier = afe.shk(name);
			algorithmId = identifier;
		}
		catch (Exception)
		{
			throw new ArgumentException(StringPool.Lookup(-188352722), StringPool.Lookup(-188449209));
		}
		// The name is resolved twice: first to an identifier, where a failure becomes an
		// ArgumentException, and then, with that identifier, to the algorithm written to the sink.
		algorithm = afe.shk(algorithmId, name);
		sink.afwz(algorithm);
	}

	public CertificateData Send(FlaggedEquatable request)
	{
		return SendWithOptions(request, null);
	}

	public CertificateData SendWithOptions(FlaggedEquatable request, RandomSource3 random)
	{
		return Execute(new ResourceLocator(keyName, request, random));
	}

	public CertificateData Execute(FormatterStep step)
	{
		sink.afwz((Algorithm)step.Target());
		Pair2 pair = sink.afwz();
		Transport transport = step.CreateStream();
		byte[] data = pair.TrySerialize();
		transport.Stream().Write(data, 0, data.Length);
		// The stream is closed before CreateContent is called, so the result is read only after
		// every byte has been written.
		StreamUtil.CloseStream(transport.Stream());
		return CreateCertificate(pair, (Algorithm)step.Target(), ((ByteResult)transport.CreateContent()).GetBytes());
	}

	private CertificateData CreateCertificate(Pair2 pair, Algorithm signatureAlgorithm, byte[] signature)
	{
		return new CertificateData(new Converter2(pair, signatureAlgorithm, new DerBitString(signature)));
	}

	public IEnumerable Enumerate()
	{
		return afe.shk();
	}
}
