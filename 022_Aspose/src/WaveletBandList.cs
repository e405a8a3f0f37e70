/*
 * A List of ValueBase items that adds no members of its own.
 */
using System.Collections.Generic;

internal sealed class WaveletBandList : List<ValueBase>
{
}
