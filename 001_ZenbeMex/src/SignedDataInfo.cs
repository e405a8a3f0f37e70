/*
 * Holds a signed data structure made of a mode, a signer, a certificate and optional timestamp
 * attributes, and encodes it as a sequence. The public constructor fixes mode to
 * HeaderBlock.Default, requires a signer and a certificate, and checks the timestamps. The static
 * factories either return an existing instance or parse one from an object or a stream through
 * ArgumentList.
 */
using System;

internal sealed partial class SignedDataInfo : NodeBase2
{
	private readonly HeaderBlock mode;
	private readonly CertificateChain2 signer;
	private readonly PairRecord certificate;
	private readonly Asn1Collection timestamps;

	public SignedDataInfo(CertificateChain2 signer, PairRecord certificate, Asn1Collection timestamps)
	{
		mode = HeaderBlock.Default;
		this.signer = signer ?? throw new ArgumentNullException(StringTable2.Lookup(-2077944573));
		this.certificate = certificate ?? throw new ArgumentNullException(StringTable2.Lookup(-2077944520));
		this.timestamps = ValidateTimestamps(timestamps);
	}

	public static SignedDataInfo FromObject(object input)
	{
		if (input == null)
		{
			return null;
		}

		if (input is SignedDataInfo output)
		{
			// An existing instance is returned as is, not copied.
			return output;
		}

		return new SignedDataInfo(ArgumentList.GetInstance(input));
	}

	public static SignedDataInfo FromStream(SourceStream input, bool explicitNull)
	{
		return new SignedDataInfo(ArgumentList.GetInstance(input,
			explicitNull));
	}

	public static SignedDataInfo FromStreamRaw(SourceStream input, bool explicitNull)
	{
		return new SignedDataInfo(ArgumentList.GetInstanceRaw(input, explicitNull));
	}

	public HeaderBlock GetMode()
	{
		return mode;
	}

	public CertificateChain2 GetSigner()
	{
		return signer;
	}

	public PairRecord GetCertificate()
	{
		return certificate;
	}

	public Asn1Collection GetTimestamps()
	{
		return timestamps;
	}

	public override AsnObject ToSequence()
	{
		ItemList5 dv = new ItemList5(4);
		// Written in the order mode, signer, certificate, then the timestamps under tag 0 with
		// false passed to AddOptionalTagged.
		dv.AddAll(new NodeBase2[] { mode, signer, certificate });
		dv.AddOptionalTagged(false, 0, timestamps);
		return new ValueCollection2(dv);
	}

	private static Asn1Collection ValidateTimestamps(Asn1Collection par)
	{
		if (par != null)
		{
			foreach (NodeBase2 e in par)
			{
				AttributeEntry x = AttributeEntry.GetInstance(e);
				// Any attribute of the timestamp type must hold exactly one value, so zero or two
				// values throw. A null collection skips the check and is returned as null.
				if (Algorithms.Timestamp.Matches(x.GetAttributeType()) && x.GetValues().Count != 1)
				{
					throw new ArgumentException(StringTable2.Lookup(-2077944481));
				}
			}
		}

		return par;
	}
}
