/*
 * Immutable value that pairs a uid string, a name and a CompressorKind. All three are set once in
 * the constructor and read through read-only properties; a default instance holds nulls and the
 * default kind.
 */
namespace SelneNo;

internal struct CompressorDescriptor
{
	private readonly string uid;

	private readonly string name;

	private readonly CompressorKind compressorType;

	public CompressorDescriptor(string uid, string name, CompressorKind compressorType)
	{
		this.uid = uid;
		this.name = name;
		this.compressorType = compressorType;
	}

	public readonly string Uid
	{
		get
		{
			return uid;
		}
	}

	public readonly string Name
	{
		get
		{
			return name;
		}
	}

	public readonly CompressorKind CompressorType
	{
		get
		{
			return compressorType;
		}
	}
}
