/*
 * Serializes and parses a message made of a series reference, bytes from an encoder derived from
 * that reference, and key-exchange data, in that order. ToBytes and ReadFrom each rebuild Encoder
 * from seriesRef. WriteTo, ReadBody and GetStatistics use that Encoder, so one of those two must
 * run first.
 */
using System;
using System.IO;
internal sealed class EncodedStream : tlq
{
	protected ITokenValidator tokenValidator;
	protected SeriesRef seriesRef;
	protected KeyExchange keyExchange;
	protected IFontInfo fontInfo;
	protected IByteBuffer3 Encoder;
	public EncodedStream(int version, ITokenValidator validator)
		: this(version, validator, (SeriesRef)null)
	{
	}
	public EncodedStream(int version, SeriesRef reference)
		: this(version, (ITokenValidator)null, reference)
	{
	}
	private EncodedStream(int version, ITokenValidator validator, SeriesRef reference)
		: base(ValidateVersion(version))
	{
		tokenValidator = validator;
		seriesRef = reference;
	}
	/// <summary>
	/// Called inside the base constructor call, before any field is set; only versions 3 and 5 get
	/// through, and any other throws ArgumentException.
	/// </summary>
	private static int ValidateVersion(int version)
	{
		if (version == 3 || version == 5)
		{
			return version;
		}
		throw new ArgumentException(StringTable.cgza(1246213176), StringTable.cgza(1246211065));
	}
	public override void Finish()
	{
		throw new ErrorCodeException((short)80);
	}
	public override void SetProperties(CipherSuiteResult properties)
	{
		keyExchange = BigEndianWriter.eoqy(properties);
	}
	public override void SetInfo(EncryptionSource source)
	{
		fontInfo = source.cuwg(0);
	}
	public override bool SupportsReset()
	{
		return true;
	}
	public override byte[] ToBytes()
	{
		StreamBuffer buffer = new StreamBuffer();
		PairTableCodec.WriteCode(seriesRef, buffer);
		Encoder = efrj.cbvr().acca(seriesRef).aunb();
		BigEndianWriter.eoqx(Encoder.bauk(), buffer);
		BigEndianWriter.eoqw(efrj, keyExchange, null, buffer);
		return buffer.ToArray();
	}
	/// <summary>
	/// The tee copies the bytes of the series reference and encoded value into buffer, which is
	/// passed to the key-exchange read; that read takes input directly and gets fontInfo, null
	/// unless SetInfo ran.
	/// </summary>
	public override void ReadFrom(Stream input)
	{
		StreamBuffer buffer = new StreamBuffer();
		Stream stream = new TeeStream(input, buffer);
		seriesRef = PairTableCodec.ReadCode(efrj, tokenValidator, stream);
		byte[] data = BigEndianWriter.eoqx(stream, 1);
		BigEndianWriter.eoqw(efrj, input, fontInfo, null, buffer);
		Encoder = efrj.cbvr().acca(seriesRef).aunb();
		Encoder.bauk(data);
	}
	public override short[] GetSupportedVersions()
	{
		return new short[3] { 2, 64, 1 };
	}
	public override void ApplyProperties(CipherSuiteResult properties)
	{
		BigEndianWriter.eoqy(properties);
	}
	public override void WriteTo(Stream output)
	{
		BigEndianWriter.eoqx(Encoder.bauk(), output);
	}
	public override void ReadBody(Stream input)
	{
		Encoder.bauk(BigEndianWriter.eoqx(input, 1));
	}
	public override ByteCursor GetStatistics()
	{
		return Encoder.Position();
	}
}
