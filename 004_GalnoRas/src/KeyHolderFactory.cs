/*
 * Builds an IKeyHolder from a file header and a stream.
 */
using System.IO;

internal delegate IKeyHolder KeyHolderFactory(FileHeader header, Stream stream);
