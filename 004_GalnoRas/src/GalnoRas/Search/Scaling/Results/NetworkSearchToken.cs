/*
 * Holds an array of chunk ids, a hit count, a search input, search options and a nested chunk
 * token, and reads or writes them as one binary record. The constructor fills every field through
 * private setters, so after construction the values can only be read, through the internal
 * getters. WriteTo and ReadFrom must stay in step: a presence flag comes first, then the five
 * values in the same order, and a null token is written as a lone false flag that ReadFrom turns
 * back into null.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;
using System.IO;

namespace GalnoRas.Search.Scaling.Results
{
    [ComVisible(false)]
    public class NetworkSearchToken
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int[] chunkIds;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int totalHits;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SearchInput indexData;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SearchOptions searchOptions;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ChunkSearchToken chunkToken;

        internal NetworkSearchToken(int[] ids, int hits, SearchInput data, SearchOptions options, ChunkSearchToken token)
        {
            SetChunkIds(ids);
            SetTotalHits(hits);
            SetIndexData(data);
            SetSearchOptions(options);
            SetChunkToken(token);
        }

        internal int[] GetChunkIds()
        {
            // The stored array itself is returned, so a caller that changes its elements changes
            // this token.
            return chunkIds;
        }
        private void SetChunkIds(int[] value)
        {
            chunkIds = value;
        }

        internal int GetTotalHits()
        {
            return totalHits;
        }
        private void SetTotalHits(int value)
        {
            totalHits = value;
        }

        internal SearchInput GetIndexData()
        {
            return indexData;
        }
        private void SetIndexData(SearchInput value)
        {
            indexData = value;
        }

        internal SearchOptions GetSearchOptions()
        {
            return searchOptions;
        }
        private void SetSearchOptions(SearchOptions value)
        {
            searchOptions = value;
        }

        internal ChunkSearchToken GetChunkToken()
        {
            return chunkToken;
        }
        private void SetChunkToken(ChunkSearchToken value)
        {
            chunkToken = value;
        }

        internal static NetworkSearchToken ReadFrom(Stream stream)
        {
            // A false flag means WriteTo was given null; nothing else was written for this token,
            // so reading stops just past the flag.
            if (!BinarySerializer.ReadBool(stream))
                return null;

            int[] ids = BinarySerializer.ReadInts(stream);
            // The hit count is a variable-length integer, so WriteTo must use WriteVarInt here; a
            // fixed-width write would shift every later field.
            int hits = BinarySerializer.ReadVarInt(stream);
            SearchInput data = SearchInput.FromStream(stream);
            SearchOptions options = new SearchOptions(stream);
            ChunkSearchToken token = ChunkSearchToken.ReadFrom(stream);
            return new NetworkSearchToken(ids, hits, data, options, token);
        }

        internal static void WriteTo(Stream stream, NetworkSearchToken token)
        {
            if (token == null)
            {
                BinarySerializer.Write(false, stream);
                return;
            }
            BinarySerializer.Write(true, stream);
            BinarySerializer.Write(token.GetChunkIds(), stream);
            BinarySerializer.WriteVarInt(token.GetTotalHits(), stream);
            // GetIndexData and GetSearchOptions are used without null checks, so a token built
            // with either of them null cannot be written.
            token.GetIndexData().Write(stream);
            token.GetSearchOptions().WriteTo(stream);
            // The nested token goes through the static ChunkSearchToken.WriteTo, which decides how
            // a null chunk token is written.
            ChunkSearchToken.WriteTo(stream, token.GetChunkToken());
        }
    }
}
