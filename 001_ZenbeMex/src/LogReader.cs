/// <summary>
/// Derives a KeyParameter for an entry named by a CertificateId and opens the entry with it. The
/// constructor fills a PropertyBag2 from the issuer name hash: a tagged identifier supplies
/// key-identifier bytes, and otherwise its two parts are added. An IOException there becomes an
/// ArgumentException. LoadLog takes the encrypted bytes from the serial number. A WrappedKey entry
/// goes through ResourceReference2; any other entry goes through a codec chosen by GetAlgorithmName
/// and initialised with false. Four decoding exception types become MailMergeException. OpenEntry
/// runs LoadLog, then OpenReader.
/// </summary>
internal sealed class LogReader : ObjectSourceBase
{
	private readonly CertificateId certificateId;
	internal LogReader(CertificateId id, IDocumentPart part)
		: base(id.GetIssuerKeyHash(), part)
	{
		properties = new PropertyBag2();
		certificateId = id;
		KeyIdentifierWrapper identifier = id.GetIssuerNameHash();
		try
		{
			if (identifier.IsTagged())
			{
				ByteSource2 source = (ByteSource2)identifier.GetUnderlying();
				properties.SetKeyIdentifier(source.GetBytes(StringTable2.Lookup(-2077904491)));
			}
			else
			{
				TwoPartValue pair = (TwoPartValue)identifier.GetUnderlying();
				properties.Add(pair.GetFirst());
				properties.Add(pair.GetSecond().GetValue());
			}
		}
		catch (System.IO.IOException)
		{
			throw new System.ArgumentException(StringTable2.Lookup(-2077992024));
		}
	}
	private string GetAlgorithmName(CertificateChain chain)
	{
		ResourceKey2 algorithm = chain.GetCertificate();
		if (Algorithms.StreamCipher.IsSame((AsnObject)algorithm))
		{
			return StringTable2.Lookup(-2077981014);
		}
		else if (Algorithms.WrappedKey.IsSame((AsnObject)algorithm))
		{
			ExpressionPair parameters = ExpressionPair.FromObject(chain.GetIntermediate());
			return StringTable2.Lookup(-2077991938) + Checksum.Format(parameters.GetFirst().GetCertificate()) + StringTable2.Lookup(-2077991966);
		}
		else
		{
			return algorithm.GetId();
		}
	}
	internal KeyParameter LoadLog(ICipherParameters parameters)
	{
		byte[] encryptedKey = certificateId.GetSerialNumber().GetBytes();
		IValueFactory factory;
		KeyParameter key;
		try
		{
			if (entry.GetCertificate().IsSame((AsnObject)Algorithms.WrappedKey))
			{
				factory = new ResourceReference2(entry.GetCertificate(), entry.GetIntermediate(), parameters);
				key = ByteDecoder.CreateKey(GetStoreName(), factory.ReadFrom(encryptedKey, 0, encryptedKey.Length).ToArray());
			}
			else
			{
				IStreamCodec2 codec = CryptoFactory.Create(GetAlgorithmName(entry));
				codec.Init(false, parameters);
				key = ByteDecoder.CreateKey(GetStoreName(), codec.ProcessBlock(encryptedKey, 0, encryptedKey.Length));
			}
		}
		catch (RenderException2 ex)
		{
			throw new MailMergeException(StringTable2.Lookup(-2077970652), ex);
		}
		catch (CryptoException2 ex)
		{
			throw new MailMergeException(StringTable2.Lookup(-2077970618), ex);
		}
		catch (CipherException ex)
		{
			throw new MailMergeException(StringTable2.Lookup(-2077992427), ex);
		}
		catch (CipherException2 ex)
		{
			throw new MailMergeException(StringTable2.Lookup(-2077992407), ex);
		}
		return key;
	}
	public override EmbeddedPackage OpenEntry(ICipherParameters parameters)
	{
		KeyParameter key = LoadLog(parameters);
		return OpenReader(key);
	}
}
