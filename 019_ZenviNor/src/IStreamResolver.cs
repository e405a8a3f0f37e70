/*
 * Resolves a dictionary of named streams, reports whether it has streams, and exposes plugin host
 * properties.
 */
using System.Collections.Generic;
using System.IO;

internal interface IStreamResolver {

	IPluginHost GetProperties();

	bool HasStreams();

	Dictionary<string, Stream> ResolveStreams(Dictionary<string, Stream> value);
}
