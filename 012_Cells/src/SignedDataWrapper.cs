/*
 * Exposes the fields of a signed record through typed getters. Most values come from the record's
 * identifier-value model, while the algorithm, signature bytes and extensions come from the record
 * itself. Parsing and serialization failures are rethrown as ProcessingException, and equality and
 * hashing both defer to the wrapped record.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class SignedDataWrapper : ResourceAccessorBase
{
	private readonly SequenceRecord record;

	private readonly DocumentModel model;

	public SignedDataWrapper(SequenceRecord source)
	{
		record = source;
		model = source.GetIdentifierValue();
	}

	public byte[] ReadBytes()
	{
		byte[] result = null;
		try
		{
			result = model.TrySerialize();
			return result;
		}
		catch (IOException se)
		{
			throw new ProcessingException("Get Issuer serial number failed!", se);
		}
	}

	public int GetVersion()
	{
		// One is added to the stored key value, so a stored 0 is reported as 1.
		return model.GetKey().GetIntValue() + 1;
	}

	public PageLayout2 GetIssuer()
	{
		return new PageLayout2(model.GetName());
	}

	public DateTime GetSigningTime()
	{
		return model.GetValue().ToDateTime();
	}

	public RowDataAdapter[] GetSignerInfos()
	{
		ElementSet set = model.GetTag();
		// Creates one adapter per element of the model's tag set, in the same order.
		RowDataAdapter[] array = new RowDataAdapter[set.Count()];
		for (int i = 0; i != array.Length; i++)
		{
			array[i] = new RowDataAdapter(ItemHelper.GetInstance(set[i]));
		}
		return array;
	}

	public AlertData GetSignatureInfo()
	{
		return model.GetExtra();
	}

	protected override AlertData BuildInfo()
	{
		return GetSignatureInfo();
	}

	public string GetAlgorithmOid()
	{
		return TextEncoder.GetAlgorithmName(record.GetParametersValue().GetIdentifier());
	}

	public string GetDigestName()
	{
		return record.GetParametersValue().GetIdentifier().GetId();
	}

	public DocumentAccessor GetAttributes()
	{
		return new DocumentAccessor(model);
	}

	public byte[] GetSignatureBytes()
	{
		return record.GetPayloadBytes();
	}

	private IList GetCertificateList()
	{
		IList list = StreamUtil.CreateArrayList();
		ElementSet set = record.GetExtensionsValue();
		// A record without extensions yields an empty list, not null.
		if (set != null)
		{
			foreach (SerializableBase item in set)
			{
				try
				{
					// Each element is serialized and parsed again, and the first failure aborts
					// the whole list.
					list.Add(new AsnSequenceReader().ParseBytes(item.Serialize()));
				}
				catch (IOException se)
				{
					throw new ProcessingException("Get Certificates failed!", se);
				}
				catch (LoadException se2)
				{
					throw new ProcessingException("Get Certificates failed!", se2);
				}
			}
		}
		return list;
	}

	public CertificateData[] GetEntries()
	{
		IList list = GetCertificateList();
		CertificateData[] array = new CertificateData[list.Count];
		for (int i = 0; i < list.Count; i++)
		{
			// The cast throws if a parsed element is not CertificateData.
			array[i] = (CertificateData)list[i];
		}
		return array;
	}

	public Command LookupTypedValue(string key)
	{
		Command result = null;
		try
		{
			// Any exception while building the command is wrapped, not only parsing errors.
			result = CollectionFactory.Create(key, new ListWrapper(GetCertificateList()));
			return result;
		}
		catch (Exception se)
		{
			throw new ProcessingException("Get SignerAttributes failed!", se);
		}
	}

	public bool VerifyWith(FlaggedEquatable parameters)
	{
		try
		{
			ByteSink sink = CipherFactory3.CreateSigner(GetAlgorithmOid());
			// The signer receives false and the caller's parameters. A value that is not
			// CipherParameters makes the cast throw inside the try, and it is rethrown as
			// ProcessingException.
			sink.Configure(false, (CipherParameters)parameters);
			byte[] array = model.TrySerialize();
			// The serialized model is the data that is checked, and the record's payload bytes are
			// the signature it is compared against.
			sink.AppendBytes(array, 0, array.Length);
			return sink.Verify(GetSignatureBytes());
		}
		catch (Exception se)
		{
			throw new ProcessingException("Get signature verification failed!" + ((se == null) ? null : se.ToString()), se);
		}
	}

	public byte[] GetEncodedContent()
	{
		return record.Serialize();
	}

	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		SignedDataWrapper other = obj as SignedDataWrapper;
		if (other == null)
		{
			return false;
		}
		return record.Equals(other.record);
	}

	public override int GetHashCode()
	{
		return record.GetHashCode();
	}
}
