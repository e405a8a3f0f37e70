/*
 * Wraps a list of Complex values in a reader, picking an array-specific type when the list is
 * actually an array.
 */
using System.Collections.Generic;

internal static class ListAdapterFactory
{
  public static ISegmentReader CreateAdapter(IList<Complex> items) => !(items is Complex[] array) ? (ISegmentReader) new @is(items) : (ISegmentReader) new SegmentCopier(array);

  public static As CreateReadOnlyAdapter(IList<Complex> items) => !(items is Complex[] array) ? (As) new ValueSeries(items) : (As) new rs(array);
}
