using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Search.Common;
using GalnoRas.Search.Results;
using GalnoRas.Search.Options;

namespace GalnoRas.Search.Scaling.Results
{
    /// <summary>
    /// Index document information returned by scaling index.
    /// </summary>
    [ComVisible(false)]
    public class NetworkDocumentInfo
    {
        /// <summary>
        /// The document information is paired with the shard it came from, so callers can tell
        /// which shard holds it.
        /// </summary>
        DocumentInfo documentInfo;
        int shardIndex;

        internal NetworkDocumentInfo(DocumentInfo documentInfo, int shardIndex)
        {
            this.SetDocumentInfo(documentInfo);
            this.SetShardIndex(shardIndex);
        }

        /// <summary>
        /// Reads fields in the same order WriteTo writes them: document info, then shard index as a
        /// variable-length int. Both sides must change together or old streams misread.
        /// </summary>
        internal NetworkDocumentInfo(Stream stream)
        {
            this.SetDocumentInfo(DocumentInfo.Load(stream));
            this.SetShardIndex(BinarySerializer.ReadVarInt(stream));
        }

        /// <summary>
        /// Gets document information from index.
        /// </summary>
        public DocumentInfo DocumentInfo
        {
            get
            {
                return this.documentInfo;
            }
        }

        void SetDocumentInfo(DocumentInfo documentInfo)
        {
            this.documentInfo = documentInfo;
        }

        /// <summary>
        /// Gets shard index in scaling index.
        /// </summary>
        public int ShardIndex
        {
            get
            {
                return this.shardIndex;
            }
        }

        void SetShardIndex(int shardIndex)
        {
            this.shardIndex = shardIndex;
        }

        /// <summary>
        /// Field order must mirror the stream constructor; DocumentInfo must be non-null here or
        /// Save throws.
        /// </summary>
        internal void WriteTo(Stream stream)
        {
            this.DocumentInfo.Save(stream);
            BinarySerializer.WriteVarInt(this.ShardIndex, stream);
        }
    }

    /// <summary>
    /// Information about found document returned by scaling index.
    /// </summary>
    [ComVisible(false)]
    public class NetworkFoundDocument
    {
        FoundDocument foundDocument;
        int shardIndex;

        /// <summary>
        /// Pairs a found document with the shard that produced it, so results merged from several
        /// shards keep their origin.
        /// </summary>
        internal NetworkFoundDocument(FoundDocument foundDocument, int shardIndex)
        {
            this.SetFoundDocument(foundDocument);
            this.SetShardIndex(shardIndex);
        }

        /// <summary>
        /// Reads the found document first and then the shard index, matching the order written by
        /// WriteTo.
        /// </summary>
        internal NetworkFoundDocument(Stream stream)
        {
            this.SetFoundDocument(FoundDocument.ReadFrom(stream));
            this.SetShardIndex(BinarySerializer.ReadVarInt(stream));
        }

        /// <summary>
        /// Gets current document.
        /// </summary>
        public FoundDocument FoundDocument
        {
            get
            {
                return this.foundDocument;
            }
        }

        void SetFoundDocument(FoundDocument foundDocument)
        {
            this.foundDocument = foundDocument;
        }

        /// <summary>
        /// Gets shard index in scaling index.
        /// </summary>
        public int ShardIndex
        {
            get
            {
                return this.shardIndex;
            }
        }

        void SetShardIndex(int shardIndex)
        {
            this.shardIndex = shardIndex;
        }

        /// <summary>
        /// Write order must mirror the stream constructor: document first, shard index after.
        /// </summary>
        internal void WriteTo(Stream stream)
        {
            this.FoundDocument.WriteTo(stream);
            BinarySerializer.WriteVarInt(this.ShardIndex, stream);
        }
    }

    /// <summary>
    /// Image search result returned by scaling index.
    /// </summary>
    [ComVisible(false)]
    public class NetworkImageSearchResult
    {
        private readonly FoundImageFrame[] foundImageFrames;
        private readonly int nodeIndex;
        private readonly int shardIndex;
        private readonly NetworkImageSearchToken token;

        /// <summary>
        /// The frames array is stored as given, not copied, so later changes to it by the caller
        /// show through this result.
        /// </summary>
        internal NetworkImageSearchResult(FoundImageFrame[] foundImageFrames, int nodeIndex, int shardIndex,
            NetworkImageSearchToken token)
        {
            this.foundImageFrames = foundImageFrames;
            this.nodeIndex = nodeIndex;
            this.shardIndex = shardIndex;
            this.token = token;
        }

        /// <summary>
        /// Image count in search result.
        /// </summary>
        public int ImageCount
        {
            get { return this.foundImageFrames.Length; }
        }

        /// <summary>
        /// Gets found image in search result.
        /// </summary>
        /// <param name="index">Image index in search result.</param>
        /// <returns>Found image</returns>
        public FoundImageFrame GetFoundImage(int index)
        {
            // Throws IndexOutOfRangeException for an index outside 0 to ImageCount - 1.
            return this.foundImageFrames[index];
        }

        /// <summary>
        /// Image search token used to continue image searching in scaling index when search result is truncated.
        /// </summary>
        public NetworkImageSearchToken NetworkImageSearchToken
        {
            // May be null; ReadFrom and WriteTo on the token type treat null as an absent token.
            get { return this.token; }
        }

        /// <summary>
        /// Gets node index. A scaling index shad may contain several nodes to provide fault-tolerance.
        /// </summary>
        public int NodeIndex
        {
            get { return this.nodeIndex; }
        }

        /// <summary>
        /// Gets shard index in scaling index.
        /// </summary>
        public int ShardIndex
        {
            get { return this.shardIndex; }
        }
    }

    /// <summary>
    /// Image search token for scaling index. The token is used when a search result is truncated
    /// to continue image searching effectively, from position in index which was reached by the previous search.
    /// </summary>
    [ComVisible(false)]
    public class NetworkImageSearchToken
    {
        private int[] shardTokens;
        private int nodeIndex;
        private SearchImage searchImage;
        private ImageSearchOptions imageSearchOptions;

        /// <summary>
        /// Initializes a new instance of the GalnoRas.Search.Scaling.Results.NetworkImageSearchToken class.
        /// </summary>
        internal NetworkImageSearchToken(int[] shardTokens, int nodeIndex, SearchImage searchImage,
            ImageSearchOptions imageSearchOptions)
        {
            // Each value is stored as given; the arrays and objects are not copied.
            this.ShardTokens(shardTokens);
            this.NodeIndex(nodeIndex);
            this.SearchImage(searchImage);
            this.ImageSearchOptions(imageSearchOptions);
        }

        internal int[] GetIndexes()
        {
            return this.shardTokens;
        }

        void ShardTokens(int[] shardTokens)
        {
            this.shardTokens = shardTokens;
        }

        internal int GetFormatVersion()
        {
            return this.nodeIndex;
        }

        void NodeIndex(int nodeIndex)
        {
            this.nodeIndex = nodeIndex;
        }

        internal SearchImage GetImage()
        {
            return this.searchImage;
        }

        void SearchImage(SearchImage searchImage)
        {
            this.searchImage = searchImage;
        }

        internal ImageSearchOptions GetOptions()
        {
            return this.imageSearchOptions;
        }

        void ImageSearchOptions(ImageSearchOptions imageSearchOptions)
        {
            this.imageSearchOptions = imageSearchOptions;
        }

        /// <summary>
        /// A leading false flag means no token was written, so null is returned and nothing more is
        /// read.
        /// </summary>
        internal static NetworkImageSearchToken ReadFrom(Stream stream)
        {
            if (!BinarySerializer.ReadBool(stream))
                return null;
            // Field order here is shard tokens, node index, image signature, options, and it must
            // match WriteTo exactly.
            int[] shardTokens = BinarySerializer.ReadInts(stream);
            int nodeIndex = BinarySerializer.ReadVarInt(stream);
            SearchImage searchImage = new SearchImage(stream);
            ImageSearchOptions imageSearchOptions = new ImageSearchOptions(stream);
            return new NetworkImageSearchToken(shardTokens, nodeIndex, searchImage, imageSearchOptions);
        }

        internal static void WriteTo(Stream stream, NetworkImageSearchToken token)
        {
            // A null token is written as only the false flag, which ReadFrom turns back into null.
            if (token == null)
            {
                BinarySerializer.Write(false, stream);
                return;
            }
            BinarySerializer.Write(true, stream);
            // The value from GetFormatVersion is written in the slot that ReadFrom reads back as
            // the node index.
            BinarySerializer.Write(token.GetIndexes(), stream);
            BinarySerializer.WriteVarInt(token.GetFormatVersion(), stream);
            // Image and options must be non-null here; only the token itself may be null.
            token.GetImage().WriteSignature(stream);
            token.GetOptions().Serialize(stream);
        }
    }

    /// <summary>
    /// Search result returned by scaling index.
    /// </summary>
    [ComVisible(false)]
    public class NetworkSearchResult : IEnumerable<NetworkFoundDocument>
    {
        private readonly NetworkFoundDocument[] foundDocuments;
        private readonly int occurrenceCount;
        private readonly bool truncated;
        private readonly string warnings;
        private readonly DateTime startTime;
        private readonly DateTime endTime;
        private readonly int nodeIndex;
        private readonly NetworkSearchToken token;

        internal NetworkSearchResult(NetworkFoundDocument[] foundDocuments, bool truncated, string warnings,
            DateTime startTime, DateTime endTime, int nodeIndex, NetworkSearchToken token)
        {
            this.foundDocuments = foundDocuments;
            // The count is summed from the documents, e.g. documents with 3 and 5 occurrences give
            // 8. The documents array and each FoundDocument must be non-null.
            int occurrenceCount = 0;
            for (int index = 0; index < foundDocuments.Length; index++)
                occurrenceCount += foundDocuments[index].FoundDocument.OccurrenceCount;
            this.occurrenceCount = occurrenceCount;
            this.truncated = truncated;
            this.warnings = warnings;
            this.startTime = startTime;
            this.endTime = endTime;
            this.nodeIndex = nodeIndex;
            this.token = token;
        }

        internal NetworkSearchResult(Stream stream)
        {
            // A negative count is rejected before any document is read; zero gives an empty
            // result.
            int documentCount = BinarySerializer.ReadVarInt(stream);
            if (documentCount < 0)
                throw new InvalidDataException("Invalid document count: " + documentCount);
            // The list is not presized from documentCount, so a large count read from the stream
            // allocates only as documents are actually read.
            List<NetworkFoundDocument> documents = new List<NetworkFoundDocument>();
            for (int index = 0; index < documentCount; index++)
                documents.Add(new NetworkFoundDocument(stream));
            this.foundDocuments = documents.ToArray();
            // The stored count is taken as written and is not summed again from the documents just
            // read.
            this.occurrenceCount = BinarySerializer.ReadVarInt(stream);
            this.truncated = BinarySerializer.ReadBool(stream);
            // Warnings may be null, so the nullable string form is used on both read and write.
            this.warnings = BinarySerializer.ReadNullableString(stream);
            this.startTime = BinarySerializer.ReadDateTime(stream);
            this.endTime = BinarySerializer.ReadDateTime(stream);
            this.nodeIndex = BinarySerializer.ReadVarInt(stream);
            // The token is last in the stream, so it must stay last in WriteTo as well.
            this.token = NetworkSearchToken.ReadFrom(stream);
        }

        internal void WriteTo(Stream stream)
        {
            // Order must mirror the stream constructor: count, documents, occurrence count,
            // truncated flag, warnings, start, end, node index, token.
            BinarySerializer.WriteVarInt(this.foundDocuments.Length, stream);
            for (int index = 0; index < this.foundDocuments.Length; index++)
                this.foundDocuments[index].WriteTo(stream);
            BinarySerializer.WriteVarInt(this.occurrenceCount, stream);
            BinarySerializer.Write(this.truncated, stream);
            BinarySerializer.WriteNullableString(this.warnings, stream);
            BinarySerializer.Write(this.startTime, stream);
            BinarySerializer.Write(this.endTime, stream);
            BinarySerializer.WriteVarInt(this.nodeIndex, stream);
            NetworkSearchToken.WriteTo(stream, this.token);
        }

        /// <summary>
        /// Gets the number of found documents.
        /// </summary>
        public int DocumentCount
        {
            get
            {
                return this.foundDocuments.Length;
            }
        }

        /// <summary>
        /// Gets occurrence count (number of found occurrences in current search result).
        /// </summary>
        public int OccurrenceCount
        {
            get
            {
                return this.occurrenceCount;
            }
        }

        /// <summary>
        /// Indicates if search result is truncated.
        /// </summary>
        public bool Truncated
        {
            get
            {
                return this.truncated;
            }
        }

        /// <summary>
        /// Shows if documents in the index connection contain some problems.
        /// </summary>
        public string Warnings
        {
            get
            {
                return this.warnings;
            }
        }

        /// <summary>
        /// Gets search start time.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return this.startTime;
            }
        }

        /// <summary>
        /// Gets search end time.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                return this.endTime;
            }
        }

        /// <summary>
        /// Gets time spent on search in index.
        /// </summary>
        public TimeSpan SearchDuration
        {
            get
            {
                // Plain DateTime subtraction, e.g. start 10:00:00.000 and end 10:00:01.250 give
                // 1.25 seconds; the result is negative if end precedes start.
                return this.endTime - this.startTime;
            }
        }

        /// <summary>
        /// Gets found document by its number in the search result.
        /// </summary>
        /// <param name="index">Document index in search result.</param>
        /// <returns>Information about the found document.</returns>
        public NetworkFoundDocument GetFoundDocument(int index)
        {
            // Throws IndexOutOfRangeException for an index outside 0 to DocumentCount - 1.
            return this.foundDocuments[index];
        }

        /// <summary>
        /// Gets enumerator for NetworkFoundDocument objects.
        /// </summary>
        public IEnumerator<NetworkFoundDocument> GetEnumerator()
        {
            // The cast to the generic interface is needed because an array's own GetEnumerator is
            // non-generic.
            return ((IEnumerable<NetworkFoundDocument>)this.foundDocuments).GetEnumerator();
        }

        /// <summary>
        /// Gets enumerator for NetworkFoundDocument objects.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // The array's own non-generic enumerator is enough for the non-generic interface.
            return this.foundDocuments.GetEnumerator();
        }

        /// <summary>
        /// Gets search token used to continue searching when search result is truncated.
        /// </summary>
        public NetworkSearchToken NextChunkSearchToken
        {
            get
            {
                return this.token;
            }
        }

        /// <summary>
        /// Gets node index. A scaling index shad may contain several nodes to provide fault-tolerance.
        /// </summary>
        public int NodeIndex
        {
            get
            {
                return this.nodeIndex;
            }
        }
    }
}
