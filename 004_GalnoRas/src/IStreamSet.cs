/*
 * Enumerates a set of named streams.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.Options.Convert;
using Newtonsoft.Json;

internal interface IStreamSet
{
	IEnumerable<INamedStream> GetStreams();
}
