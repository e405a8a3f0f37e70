/*
 * Loads a package from bytes or a stream through PackageLoader.dfpn, or takes a ready
 * ContentSource2. It then builds the DocumentPart from source.bwba() and the symbol lookup from
 * that part's epav() parameters. The accessors read through the stored part. The first-part and
 * last-part accessors return null when the part gives no parameters, and otherwise wrap them with
 * AsKry.
 */
using System;
using System.IO;

internal sealed class DocumentPackage
{
	private readonly ContentSource2 source;
	private readonly DocumentPart documentPart;
	private readonly SymbolLookup2 symbolLookup;

	/// <summary>
	/// Initializes a new instance of this class.
	/// </summary>
	public DocumentPackage(Byte[] data)
		: this(PackageLoader.dfpn(data))
	{
	}

	/// <summary>
	/// Initializes a new instance of this class.
	/// </summary>
	public DocumentPackage(Stream stream)
		: this(PackageLoader.dfpn(stream))
	{
	}

	/// <summary>
	/// Initializes a new instance of this class.
	/// </summary>
	public DocumentPackage(ContentSource2 source)
	{
		this.source = source;
		this.documentPart = DocumentPart.epas((object)source.bwba());
		AlgorithmParameters parameters = this.documentPart.epav();
		// The listener keeps a reference back to this package and goes to PartResolver.dtuj
		// together with the part's parameters.
		IRecordReader listener = new PackageListener(this);
		this.symbolLookup = PartResolver.dtuj(parameters, listener);
	}

	public DocumentPart GetDocument()
	{
		return this.documentPart;
	}

	public Binding GetRootPart()
	{
		return this.GetDocument().epaw().ebfg();
	}

	public KeyedValueCollection GetFirstPart()
	{
		AlgorithmParameters parameters = this.GetDocument().epax();
		if (parameters == null)
		{
			return null;
		}
		return EnumerableExtensions.AsKry(parameters);
	}

	public KeyedValueCollection GetLastPart()
	{
		AlgorithmParameters parameters = this.GetDocument().epaz();
		if (parameters == null)
		{
			return null;
		}
		return EnumerableExtensions.AsKry(parameters);
	}

	private sealed class PackageListener : IRecordReader
	{
		private readonly DocumentPackage owner;

		internal PackageListener(DocumentPackage owner)
		{
			this.owner = owner;
		}
	}
}
