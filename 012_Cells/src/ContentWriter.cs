/*
 * Collects fields into a ShapeBuilder2, either as primary or as secondary values, and collects
 * oid-keyed entries into a Stages object. It then turns them into a CertificateData. SetSource
 * resolves the source name into an algorithm identifier and an algorithm. Serialize adds the
 * step's target and, unless stages.bznf() is true, the stages' result. It builds a pair, writes
 * the pair's bytes to the step's stream, and wraps the pair, the target and the stream's content
 * as a bit string. Reset replaces the builder and calls bzne() on the stages so the writer can
 * start again.
 */
using blk;
using cdm;
using System;
using System.Collections;
using Aspose.Cells.GridDesktop;

internal sealed class ContentWriter
{
	public ContentWriter()
	{
		this.builder = new ShapeBuilder2();
	}

	public void Reset()
	{
		this.builder = new ShapeBuilder2();
		this.stages.bzne();
	}

	public void AppendRange(BigNumber2 range)
	{
		// A range whose anwl() is zero or less is rejected before anything reaches the builder.
		if (range.anwl() <= 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188448852), StringPool.Lookup(-188452583));
		}
		this.builder.SetPrimary(new Header(range));
	}

	public void AddItem(AlternateKey key)
	{
		this.builder.SetPrimary(key);
	}

	public void AddDate(DateTime date)
	{
		this.builder.SetPrimary(new PaintSource(date));
	}

	public void InsertDate(DateTime date)
	{
		this.builder.SetSecondary(new PaintSource(date));
	}

	public void InsertItem(AlternateKey key)
	{
		this.builder.SetSecondary(key);
	}

	public void AddValue(FlaggedEquatable value)
	{
		this.builder.SetPrimary(KeyEncoder.Encode(value));
	}

	public void SetSource(string source)
	{
		this.source = source;
		// A failure in the first lookup becomes an ArgumentException that names the source. The
		// second lookup runs outside the try, so its exceptions pass through unchanged.
		try
		{
			this.algorithmId = afe.shk(source);
		}
		catch (Exception)
		{
			throw new ArgumentException(StringPool.Lookup(-188297392) + source);
		}
		this.algorithm = afe.shk(this.algorithmId, source);
		this.builder.SetPrimary(this.algorithm);
	}

	public void AddFlags(bool[] flags)
	{
		this.builder.SetSecondary(this.ToBitString(flags));
	}

	public void InsertFlags(bool[] flags)
	{
		this.builder.SetPrimary(this.ToBitString(flags));
	}

	private DerBitString ToBitString(bool[] flags)
	{
		// The size rounds up to whole bytes, so 10 flags need 2 bytes.
		byte[] array = new byte[(flags.Length + 7) / 8];
		for (int i = 0; i != flags.Length; i++)
		{
			if (flags[i])
			{
				int num = i / 8;
				// Flag i sets bit 7 - i % 8 of byte i / 8, so flag 0 is the top bit. The flags
				// {true, false, true} give 0xA0.
				array[num] |= (byte)(1 << 7 - i % 8);
			}
		}
		int num2 = flags.Length % 8;
		if (num2 == 0)
		{
			return new DerBitString(array);
		}
		// The second argument is the number of unused trailing bits. With 10 flags, 10 % 8 = 2,
		// which leaves 6 padding bits.
		return new DerBitString(array, 8 - num2);
	}

	public void AddEntry(string oid, bool critical, SerializableBase value)
	{
		this.stages.bzne(new ObjectIdentifier(oid), critical, value);
	}

	public void AddEntry(ObjectIdentifier oid, bool critical, SerializableBase value)
	{
		this.stages.bzne(oid, critical, value);
	}

	public void AddEntry(string oid, bool critical, byte[] value)
	{
		this.stages.bzne(new ObjectIdentifier(oid), critical, new AsnOctetString(value));
	}

	public void AddEntry(ObjectIdentifier oid, bool critical, byte[] value)
	{
		this.stages.bzne(oid, critical, new AsnOctetString(value));
	}

	public void AddEntry(string oid, bool critical, CertificateData certificate)
	{
		this.AddEntry(new ObjectIdentifier(oid), critical, certificate);
	}

	public void AddEntry(ObjectIdentifier oid, bool critical, CertificateData certificate)
	{
		SerializableBase value = null;
		BlobValue blob = certificate.afwm(oid);
		// A certificate with no value for the oid throws hma, and the message includes the oid.
		if (blob == null)
		{
			throw new hma(StringPool.Lookup(-188301776) + ((oid != null) ? oid.ToString() : null) + StringPool.Lookup(-188452382));
		}
		try
		{
			value = StructureConverter.ToStructured(blob);
			this.AddEntry(oid, critical, value);
		}
		catch (Exception ex)
		{
			// Any failure while converting or adding is rethrown as hma, with the original
			// exception kept as the inner one.
			throw new hma(ex.Message, ex);
		}
	}

	public CertificateData CreateValue(FlaggedEquatable key)
	{
		// No random source is passed.
		return this.CreateValue(key, null);
	}

	public CertificateData CreateValue(FlaggedEquatable key, RandomSource3 random)
	{
		// This passes the source stored by SetSource, which is null if SetSource was never called.
		return this.Serialize(new ResourceLocator(this.source, key, random));
	}

	public CertificateData Serialize(FormatterStep step)
	{
		this.builder.SetPrimary(step.Target());
		if (!this.stages.bznf())
		{
			this.builder.SetPrimary(this.stages.bzng());
		}
		Pair2 pair = this.builder.Build();
		Transport transport = step.CreateStream();
		byte[] array = pair.TrySerialize();
		transport.Stream().Write(array, 0, array.Length);
		// The stream is closed before CreateContent is called, and that content becomes the bit
		// string in the result.
		StreamUtil.CloseStream(transport.Stream());
		return this.CreateCertificate(pair, step.Target(), transport.CreateContent().GetBytes());
	}

	private CertificateData CreateCertificate(Pair2 pair, Algorithm algorithm, byte[] signature)
	{
		return new CertificateData(new Converter2(pair, algorithm, new DerBitString(signature)));
	}

	public IEnumerable GetItems()
	{
		return afe.shk();
	}

	private ShapeBuilder2 builder;

	private ObjectIdentifier algorithmId;

	private Algorithm algorithm;

	private string source;

	private readonly Stages stages = new Stages();
}
