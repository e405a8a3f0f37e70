using System;
using System.IO;

internal sealed class ManifestReader
{
  private readonly ContentSource2 dataSource;
  private readonly CompositeFormula container;
  private readonly SymbolLookup2 resolver;

  /// <summary>
  /// Initializes a new instance of the <see cref="ManifestReader"/> class from a byte array.
  /// </summary>
  /// <param name="d">The document data.</param>
  public ManifestReader(byte[] d)
    : this(PackageLoader.Load(d))
  {
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="ManifestReader"/> class from a stream.
  /// </summary>
  /// <param name="d">The stream containing the document data.</param>
  public ManifestReader(Stream d)
    : this(PackageLoader.Load(d))
  {
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="ManifestReader"/> class from a document data source.
  /// </summary>
  /// <param name="d">The document data source.</param>
  /// <exception cref="ArgumentNullException"><paramref name="d"/> is <c>null</c>.</exception>
  public ManifestReader(ContentSource2 d)
  {
    // Everything below depends on the filter pair, so the resolver is built once here and cached
    // for the reader's lifetime.
    dataSource = d ?? throw new ArgumentNullException("documentDataSource");
    container = CompositeFormula.FromObject(d.GetContent());
    AlgorithmParameters e = container.GetSecondaryNodes();
    OptionalPairElement @do = container.GetFilter();
    // The filter's extra element supplies the read context that the record reader uses to
    // interpret the right element.
    ReadContext x = new DataStore(@do.GetExtraElement().GetData());
    IRecordReader y = new PartResolver.Reader(@do.GetRightElement(), x);
    resolver = PartResolver.Build(e, y);
  }

  /// <summary>
  /// This reads the filter again on every call rather than caching it.
  /// </summary>
  public Binding GetHeaderInfo()
  {
    return GetContainer().GetFilter().GetRightElement();
  }

  public string GetTitle()
  {
    return GetHeaderInfo().GetIdentity().GetValue();
  }

  public SymbolLookup2 GetResolver()
  {
    return resolver;
  }

  public ContentSource2 GetSource()
  {
    return dataSource;
  }

  public CompositeFormula GetContainer()
  {
    return container;
  }

  public KeyedValueCollection GetDefaultEntry()
  {
    AlgorithmParameters d = GetContainer().GetTertiaryNodes();
    // Without tertiary nodes there is no default entry, so callers must handle null.
    if (d == null)
    {
      return null;
    }

    return EnumerableExtensions.AsKry(d);
  }

  public byte[] GetBytes()
  {
    return dataSource.ToByteArray();
  }
}
