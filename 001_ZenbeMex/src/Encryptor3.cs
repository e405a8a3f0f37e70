/*
 * Builds an encryptor on top of EncryptorBase. Most constructors pass their arguments straight to
 * the base. The two four-argument forms build the state here: they validate the arguments, resolve
 * the algorithm name to an ItemKey2 and bind it to parameters, then create the EncryptedContent
 * generator that ToBytes later serializes. The AsymmetricKey form first passes the key through
 * ConvertKey. The payload setters store a CategoryFilter, built from raw bytes or supplied
 * directly.
 */
using System.IO;
using System;

internal sealed class Encryptor3 : EncryptorBase
{
	protected Encryptor3() : base()
	{
	}

	public Encryptor3(byte[] d) : base(d)
	{
	}

	public Encryptor3(ValueList2 d) : base(d)
	{
	}

	public Encryptor3(Stream d) : base(d)
	{
	}

	public Encryptor3(string d, ExpressionNode e, AsymmetricKey x, AlgorithmParameters y, AsymmetricKey g) : base(d, e, x, y, g)
	{
	}

	public Encryptor3(string d, ExpressionNode e, ExpressionItem x, AlgorithmParameters y, AsymmetricKey g) : base(d, e, x, y, g)
	{
	}

	public Encryptor3(string d, ExpressionNode e, AsymmetricKey x, AlgorithmParameters y) : this(d, e, ConvertKey(x), y)
	{
	}

	public Encryptor3(string d, ExpressionNode e, ExpressionItem x, AlgorithmParameters y)
	{
		if (d == null)
			throw new System.ArgumentNullException(StringTable.Get(1246130053));
		if (e == null)
			throw new System.ArgumentNullException(StringTable.Get(1246130034));
		if (x == null)
			throw new System.ArgumentNullException(StringTable.Get(1246130031));
		ItemKey2 contentType;
		// A name is tried first in KnownIdentifiers and then parsed as an identifier; only when
		// both fail is it rejected.
		if (!EncryptorBase.KnownIdentifiers.TryGetValue(d, out contentType) && !ItemKey2.TryParse(d, out contentType))
			throw new System.ArgumentException(StringTable.Get(1246130020));

		// Parameterless algorithms are bound with no parameters. Other algorithms take the entry
		// that DefaultParameters holds under the original string, falling back to
		// DefaultOptions2.Default.
		if (EncryptorBase.ParameterlessIdentifiers.Contains(contentType))
			this.algorithm = new Binding(contentType);
		else 
		{
			DocumentHandleBase contentTypeExtension;
			if (EncryptorBase.DefaultParameters.TryGetValue(d, out contentTypeExtension))
				this.algorithm = new Binding(contentType, contentTypeExtension);
			else
				this.algorithm = new Binding(contentType, DefaultOptions2.Default);
		}

		this.generator = new EncryptedContent(e, x, y);
	}

	public byte[] ToBytes()
	{
		return this.generator.TryToByteArray();
	}

	public void SetPayload(byte[] d)
	{
		this.payload = new CategoryFilter(d);
	}

	public void SetPayloadStream(CategoryFilter d)
	{
		this.payload = d;
	}

	private static ExpressionItem ConvertKey(AsymmetricKey d)
	{
		if (d == null)
			throw new System.ArgumentNullException(StringTable.Get(1246129981));
		// Only public keys are accepted, and a private key throws ArgumentException.
		if (d.IsPrivate())
			throw new System.ArgumentException(StringTable.Get(1246128376), StringTable.Get(1246129962));
		return ExpressionConverter.FromKey(d);
	}
}
