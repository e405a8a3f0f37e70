/*
 * Keeps a caller-supplied list of named streams and gives an EmbeddedPart the first stream whose
 * name ends with the string from its bdkr(), rewound to the start, or null. SetEntries must run
 * before lookups or CloseStreams.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class EntryStreamStore : ColorProfile {
    private List<StreamDescriptor> entries;

    public void FillContext(EmbeddedPart part) {
        part.bdkm = FindStream(part.bdkr());
    }

    public void ReleaseContext(EmbeddedPart part) {
    }

    public void SetEntries(List<StreamDescriptor> inputStreams) {
        entries = inputStreams;
    }

    public List<StreamDescriptor> GetEntries() {
        return entries;
    }

    private Stream FindStream(string strfilename) {
        foreach (StreamDescriptor current in entries) {
            if (current.Name == null) {
                continue;
            }
            // Suffix match, first hit wins: with "a/b.bin" and "b.bin" both listed, a lookup for
            // "b.bin" returns whichever comes first.
            if (current.Name.EndsWith(strfilename)) {
                current.Stream.Seek(0L, SeekOrigin.Begin);
                return current.Stream;
            }
        }
        return null;
    }

    internal void CloseStreams() {
        foreach (StreamDescriptor entry in entries) {
            if (entry.Stream == null) {
                continue;
            }
            entry.Stream.Close();
        }
    }
}
