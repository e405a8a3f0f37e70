/*
 * Picks helpers by source type: FontFile5 sources get the font-specific builder and adapter. Any
 * other source gets a DefaultLoader and a null adapter.
 */
#nullable disable
internal sealed class DataSourceFactory
{
  public static IGeometryBuilder CreateLoader(DataSource a) => a is FontFile5 fontFile ? (IGeometryBuilder) new FontNameResolver(fontFile) : (IGeometryBuilder) new DefaultLoader(a);

  /// <summary>
  /// Skips the type check, so this always returns a DefaultLoader.
  /// </summary>
  internal static IGeometryBuilder CreateDefault(DataSource a) => (IGeometryBuilder) new DefaultLoader(a);

  public static IPlayable CreateAdapter(DataSource a) => !(a is FontFile5 fontFile) ? (IPlayable) null : (IPlayable) new FontMetricsWriter(fontFile);
}
