/*
 * Runs a MergeContext2 over text held in a ChunkList, which Merge builds from a string and
 * MergeStreams builds from a reader. MergeChunks registers the given types on the context, then
 * the option and parameters, and then runs it with the names and values. The context reads and
 * writes through adapters over one chunk list, so after the call the chunks hold the changed text.
 * The enabled flag is a static setting on MergeContext2.
 */
using System;
using System.Collections;
using System.IO;

internal static class DocumentProcessor {
    public static FlaggedText Merge(string source, BodyFormat format, System.Collections.IEnumerable types, OptionValue option, object[] parameters, object[] values, string[] names) {
        ChunkList chunks = new ChunkList(source);
        // Arguments are evaluated left to right, so chunks.ToString() runs after MergeChunks and
        // returns the text after the merge.
        return new FlaggedText(MergeChunks(chunks, format, types, option, parameters, values, names), chunks.ToString());
    }
    public static bool MergeStreams(System.IO.StreamReader reader, System.IO.StreamWriter writer, BodyFormat format, System.Collections.IEnumerable types, OptionValue option, object[] parameters, object[] values, string[] names) {
        ChunkList chunks = new ChunkList(reader);
        bool result = MergeChunks(chunks, format, types, option, parameters, values, names);
        // This write comes after the merge, so the writer receives the changed chunks.
        chunks.WriteTo(writer);
        return result;
    }
    [MarkerAttribute2(true)]
    private static bool MergeChunks(ChunkList chunks, BodyFormat format, System.Collections.IEnumerable types, OptionValue option, object[] parameters, object[] values, string[] names) {
        MergeContext2 context = new MergeContext2();
        if (types != null) {
            // The foreach casts each element to Type, so any other element throws
            // InvalidCastException.
            foreach (Type type in types) {
                context.bvbn().xoe(type);
            }
        }
        context.bvbm(option);
        context.bvbn(parameters);
        // The reader and the writer adapter share one chunk list, so writes go into the chunks
        // that are read.
        return context.bvbm(names, values, new ChunkedTextReader(chunks, format), new DocumentWriterAdapter(chunks));
    }
    public static bool IsEnabled() {
        return MergeContext2.bvbo();
    }
    public static void SetEnabled(bool enabled) {
        MergeContext2.bvbm(enabled);
    }
}
