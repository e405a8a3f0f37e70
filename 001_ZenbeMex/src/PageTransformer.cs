/// <summary>
/// Decodes key material held in a SignedEnvelope. The envelope's secondary part supplies a dotted
/// identifier and parameters, the options supply the encoded bytes, and the decoded result passes
/// through KeyFactory.cobx and cscj. Cipher and document failures are rethrown as BaseException
/// with the original as the inner exception.
/// </summary>
internal sealed class PageTransformer : NamedItem
{
	internal PageTransformer(SignedEnvelope envelope, IRecordReader reader) : base(envelope.GetSecondary(), reader)
	{
		this.envelope = envelope;
		this.cscf = new DigestRecord();
	}

	public Binding GetContext()
	{
		return this.envelope.GetPrimary();
	}

	public override avf Transform(ICipherParameters2 parameters)
	{
		avf result;
		try
		{
			ValueList2 values = Binding.eelf(this.envelope.GetSecondary()).eeli();
			byte[] array = this.envelope.GetOptions().egcf();
			// values[0] gives the dotted text that picks both the codec and the key parameters,
			// and values[1] supplies the bytes combined with that key into an AesKey.
			string text = ItemKey2.FromObject(values[0]).DottedValue();
			ITextCodec codec = rem.dsga(PartResolver.dtuk(text));
			Asn1Factory asn1 = Asn1Factory.egcd(values[1]);
			ICipherParameters2 keyParameters = parameters.aowt(text);
			keyParameters = new AesKey(keyParameters, asn1.egcf());
			codec.Configure(false, keyParameters);
			KeyMaterial6 value = KeyFactory.cobx(this.cscj(), codec.Decode(array, 0, array.Length));
			result = this.cscj(value);
		}
		catch (CipherException2 ex)
		{
			throw new BaseException("Unable to parse the certificate", ex);
		}
		catch (DocumentException3 ex2)
		{
			throw new BaseException("Failed to verify the signature because the digital signature or digest in the certificate is not supported", ex2);
		}
		return result;
	}

	private readonly SignedEnvelope envelope;
}
