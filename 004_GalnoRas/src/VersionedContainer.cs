/// <summary>
/// Encodable structure of an optional version and a byte payload.
/// </summary>
internal sealed class VersionedContainer : AsnEncodable
{
	/// <summary>
	/// Optional version value.
	/// </summary>
	internal OctetStringWrapper version;

	/// <summary>
	/// Payload bytes.
	/// </summary>
	internal DerOctets2 payload;

	/// <summary>
	/// Initializes a new instance of the <see cref="VersionedContainer"/> class.
	/// </summary>
	/// <param name="Data">Data</param>
	public VersionedContainer(byte[] Data)
	{
		// The version stays null here, so GetVersion returns null and GetContent writes only the
		// payload.
		this.payload = new BinaryPartWriter(Data);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="VersionedContainer"/> class.
	/// </summary>
	/// <param name="Version">Version</param>
	/// <param name="Data">Data</param>
	public VersionedContainer(int Version, byte[] Data)
	{
		this.version = new OctetStringWrapper(Version);
		this.payload = new BinaryPartWriter(Data);
	}

	private VersionedContainer(EncodableSequence obj)
	{
		// A single element means the version was left out. Otherwise element 0 is the version and
		// element 1 the payload, and any further elements are ignored.
		if (obj.GetCount() == 1)
		{
			this.payload = (DerOctets2)obj[0];
		}
		else
		{
			this.version = (OctetStringWrapper)obj[0];
			this.payload = (DerOctets2)obj[1];
		}
	}

	/// <summary>
	/// Gets the factory.
	/// </summary>
	/// <param name="obj">Object.</param>
	public static VersionedContainer GetInstance(object obj)
	{
		if (obj is EncodableSequence)
		{
			return new VersionedContainer((EncodableSequence)obj);
		}

		throw new System.ArgumentException("Unknown object in factory: " + obj.GetType().FullName, "obj");
	}


	public BigNumber GetVersion()
	{
		if (this.version == null)
		{
			return null;
		}
		return this.version.ToBigInteger();
	}

	/// <summary>
	/// Gets the payload data.
	/// </summary>
	public byte[] GetPayloadBytes()
	{
		return ArrayUtilities.CloneBytes(this.payload.GetEncoded());
	}

	/// <summary>
	/// Returns the encoded sequence of this structure.
	/// </summary>
	/// <returns>A sequence holding the optional version and the payload.</returns>
	public override PdfObject GetContent()
	{
		ItemList v = new ItemList(new AsnEncodable[] { }
		);
		// The version is written first and only when present. This matches the count-based reading
		// in the private constructor.
		if (this.version != null)
		{
			v.AddRange(new AsnEncodable[] { this.version }

			);
		}
		v.AddRange(new AsnEncodable[] { this.payload }

		);
		return new DerSequence(v);
	}
}
