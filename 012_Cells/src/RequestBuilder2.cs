/*
 * Collects the inputs for a signed request and builds it. The constructor takes the signed
 * attribute table from signedReader, or an empty one, adds one attribute derived from the
 * certificate, and keeps the result as a new KeyReader. Setters configure the offsets, page size,
 * compression flag, key info and two Command objects. BuildRequest assembles an np request from
 * the signer, a number and a time, serializes it, and passes it through a bqu generator set up
 * with the stored inputs, wrapping known failures in bbj.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class RequestBuilder2
{
	public RequestBuilder2(FlaggedEquatable equatable, CertificateData certificate, string text, string contentType, KeyReader signedReader, KeyReader unsignedReader)
	{
		this.equatable = equatable;
		this.certificate = certificate;
		this.text = text;
		this.contentType = contentType;
		this.unsignedReader = unsignedReader;
		hia.bksb(certificate);
		IDictionary attributes;
		if (signedReader != null)
		{
			attributes = signedReader.wqw();
		}
		else
		{
			attributes = StreamUtil.CreateDictionary();
		}
		// The attribute is stored under its own arjb key, so an existing entry with that key is
		// replaced. Read and payload-format errors become bbj with the original as the inner
		// exception.
		try
		{
			PairedValue2 pair = new PairedValue2(Decryptor.azak(StringPool.Lookup(-187817279), certificate.bvdd()));
			edc attribute = new edc(ResourceKeys.aipy, new RecordList(new CallArguments(pair)));
			attributes[attribute.arjb()] = attribute;
		}
		catch (ReadError ex)
		{
			throw new bbj(StringPool.Lookup(-188453174), ex);
		}
		catch (PayloadFormatException ex2)
		{
			throw new bbj(StringPool.Lookup(-188453198), ex2);
		}
		this.signedReader = new KeyReader(attributes);
	}

	public void SetHeaderSigner(Command command)
	{
		this.headerSigner = command;
	}

	public void SetFooterSigner(Command command)
	{
		this.footerSigner = command;
	}

	public void SetStartOffset(int num)
	{
		this.startOffset = num;
	}

	public void SetEndOffset(int num)
	{
		this.endOffset = num;
	}

	public void SetPageSize(int num)
	{
		this.pageSize = num;
	}

	public void SetCompressed(bool compressed)
	{
		this.compressed = compressed;
	}

	public void SetKeyInfo(AreaReference value)
	{
		this.keyInfo = value;
	}

	public nf BuildRequest(SignerInfoWrapper signer, BigNumber2 name, DateTime dateTime)
	{
		Algorithm value = new Algorithm(new ObjectIdentifier(signer.GetSerialNumber()), Defaults.kdx);
		EncodedPair2 obj = new EncodedPair2(value, signer.GetSignature());
		ewj result = null;
		// Offsets and page size start at -1 and count only when above zero. If none is positive,
		// the ewj part stays null; otherwise each one that is not positive is passed as null. For
		// example, calling only SetPageSize(10) gives ewj(null, null, Header(10)).
		if (this.startOffset > 0 || this.endOffset > 0 || this.pageSize > 0)
		{
			Header start = null;
			if (this.startOffset > 0)
			{
				start = new Header(this.startOffset);
			}
			Header end = null;
			if (this.endOffset > 0)
			{
				end = new Header(this.endOffset);
			}
			Header page = null;
			if (this.pageSize > 0)
			{
				page = new Header(this.pageSize);
			}
			result = new ewj(start, end, page);
		}
		NullFilter nullFilter = null;
		if (this.compressed)
		{
			nullFilter = NullFilter.agii(this.compressed);
		}
		Header signerId = null;
		if (signer.GetSignerIdentifier() != null)
		{
			signerId = new Header(signer.GetSignerIdentifier());
		}
		// When the signer carries its own content type, it overrides the one given to the
		// constructor.
		ObjectIdentifier type = new ObjectIdentifier(this.contentType);
		if (signer.GetContentType() != null)
		{
			type = new ObjectIdentifier(signer.GetContentType());
		}
		np request = new np(type, obj, new Header(name), new IsoDateTimeValue(dateTime), result, nullFilter, signerId, this.keyInfo, signer.GetCertificates());
		try
		{
			bqu generator = new bqu();
			var octets = request.TrySerialize();
			// The header Command is attached only when the signer reports signed attributes. The
			// footer Command is passed every time, whether or not it was set.
			if (signer.HasSignedAttributes())
			{
				generator.awcr(this.headerSigner);
			}
			generator.awcs(this.footerSigner);
			generator.abya(this.equatable, this.certificate, this.text, this.signedReader, this.unsignedReader);
			return new nf(generator.abya(ResourceKeys.ResourceKey076.GetIdentifier(), new iuw(octets), true));
		}
		catch (PackageException ex)
		{
			throw new bbj(StringPool.Lookup(-188456603), ex);
		}
		catch (System.IO.IOException ex2)
		{
			throw new bbj(StringPool.Lookup(-188456627), ex2);
		}
		catch (SourceException ex3)
		{
			throw new bbj(StringPool.Lookup(-188456669), ex3);
		}
	}

	private bool compressed;

	private AreaReference keyInfo;

	private string contentType;

	private FlaggedEquatable equatable;

	private CertificateData certificate;

	private string text;

	private KeyReader signedReader;

	private KeyReader unsignedReader;

	private Command headerSigner;

	private Command footerSigner;

	private int startOffset = -1;

	private int endOffset = -1;

	private int pageSize = -1;
}
