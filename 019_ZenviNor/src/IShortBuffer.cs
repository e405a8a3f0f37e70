/*
 * Fills a list of shorts, given an offset and a count.
 */
using System.Collections.Generic;

internal interface IShortBuffer
{
	void Fill(IList<short> array__, int offset, int count);
}
