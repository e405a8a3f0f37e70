/*
 * Callback that receives an entry name together with a stream for that entry.
 */
using System.IO;

internal delegate void EntryStreamHandler(string entryName, Stream stream);
