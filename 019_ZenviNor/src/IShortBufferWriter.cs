/*
 * Fills part of a list of shorts, given a vertex count and a start index.
 */
using System.Collections.Generic;

internal interface IShortBufferWriter {

	void FillRange(IList<short> ctsTable, int vertexCount, int tableStart);
}
