/*
 * Reads IPTC data sets from a stream of a given length, and writes data sets back out as bytes.
 */
using System.Collections.Generic;
using System.IO;
using GalnoRas.Metadata.Standards.Iptc;

internal interface IIptcCodec
{
	IptcDataSet[] ReadDataSets(Stream dataStream, long length);

	byte[] WriteDataSets(IEnumerable<IptcDataSet> value);
}
