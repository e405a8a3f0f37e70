/*
 * Holds the settings for an indexing run and moves them between three forms: a mutable object that
 * callers edit, a binary stream, and a SearchIndexOptions snapshot. The public constructor fills
 * defaults, and the internal stream constructor reads fields in the same order Serialize writes
 * them. Clone and ToSnapshot give each copy its own nested option objects but share the
 * Cancellation reference. Every constructor creates the four nested option objects, and callers
 * can edit them in place but can't replace them. A Cancellation can't be serialized, so Serialize
 * rejects one and the stream constructor always leaves it null.
 */
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Search.Common;

namespace GalnoRas.Search.Options
{
    [ComVisible(false)]
    public class IndexingOptions
    {
        /// <summary>
        /// The constructor sets this to 1, and the setter stores any int, including zero or
        /// negative values, without a check.
        /// </summary>
        private int threads;
        private bool isAsync;
        private Cancellation cancellation;
        private bool autoDetectEncoding;
        private string encoding;
        private bool useRawTextExtraction;
        private SeparateProcessOptions separateProcessOptions;
        private MetadataIndexingOptions metadataIndexingOptions;
        private OcrIndexingOptions ocrIndexingOptions;
        private ImageIndexingOptions imageIndexingOptions;
        /// <summary>
        /// The defaults give one thread, a synchronous run, no cancellation, no encoding detection
        /// and no fixed encoding. Each nested options object starts from its own defaults.
        /// </summary>
        public IndexingOptions()
        {
            Threads = 1;
            IsAsync = false;
            Cancellation = null;
            AutoDetectEncoding = false;
            Encoding = null;
            UseRawTextExtraction = false;
            SetSeparateProcessOptions(new SeparateProcessOptions());
            SetMetadataIndexingOptions(new MetadataIndexingOptions());
            SetOcrIndexingOptions(new OcrIndexingOptions());
            SetImageIndexingOptions(new ImageIndexingOptions());
        }
        internal IndexingOptions(Stream stream)
        {
            // The reads must match the write order in Serialize field for field, because swapping
            // any two reads misaligns every later value in the stream. Cancellation is not stored
            // in the stream, so it is reset to null here.
            Threads = BinarySerializer.ReadVarInt(stream);
            IsAsync = BinarySerializer.ReadBool(stream);
            Cancellation = null;
            AutoDetectEncoding = BinarySerializer.ReadBool(stream);
            Encoding = BinarySerializer.ReadNullableString(stream);
            UseRawTextExtraction = BinarySerializer.ReadBool(stream);
            SetSeparateProcessOptions(new SeparateProcessOptions(stream));
            SetMetadataIndexingOptions(new MetadataIndexingOptions(stream));
            SetOcrIndexingOptions(new OcrIndexingOptions(stream));
            SetImageIndexingOptions(new ImageIndexingOptions(stream));
        }
        /// <summary>
        /// Starts from a default instance and then overwrites every field. Scalars and the Encoding
        /// string are copied by value, and the nested options are cloned, so edits to the copy
        /// don't reach this object. The Cancellation reference is shared, so both instances point
        /// at the same cancellation object.
        /// </summary>
        internal IndexingOptions Clone()
        {
            IndexingOptions indexingOptions = new IndexingOptions();
            indexingOptions.Threads = Threads;
            indexingOptions.IsAsync = IsAsync;
            indexingOptions.Cancellation = Cancellation;
            indexingOptions.AutoDetectEncoding = AutoDetectEncoding;
            indexingOptions.Encoding = Encoding;
            indexingOptions.UseRawTextExtraction = UseRawTextExtraction;
            indexingOptions.SetSeparateProcessOptions(SeparateProcessOptions.Clone());
            indexingOptions.SetMetadataIndexingOptions(MetadataIndexingOptions.Clone());
            indexingOptions.SetOcrIndexingOptions(OcrIndexingOptions.Clone());
            indexingOptions.SetImageIndexingOptions(ImageIndexingOptions.Clone());
            return indexingOptions;
        }
        /// <summary>
        /// Captures the current values in a SearchIndexOptions. The nested options are cloned, so
        /// later edits made through this object's getters don't change the snapshot. Cancellation
        /// is passed as the same reference.
        /// </summary>
        internal SearchIndexOptions ToSnapshot()
        {
            return new SearchIndexOptions(Threads, IsAsync, Cancellation, AutoDetectEncoding, Encoding, UseRawTextExtraction, SeparateProcessOptions.Clone(), MetadataIndexingOptions.Clone(), OcrIndexingOptions.Clone(), ImageIndexingOptions.Clone());
        }
        public int Threads
        {
            get
            {
                return threads;
            }
            set
            {
                threads = value;
            }
        }
        public bool IsAsync
        {
            get
            {
                return isAsync;
            }
            set
            {
                isAsync = value;
            }
        }
        public Cancellation Cancellation
        {
            get
            {
                return cancellation;
            }
            set
            {
                cancellation = value;
            }
        }
        public bool AutoDetectEncoding
        {
            get
            {
                return autoDetectEncoding;
            }
            set
            {
                autoDetectEncoding = value;
            }
        }
        public string Encoding
        {
            get
            {
                return encoding;
            }
            set
            {
                encoding = value;
            }
        }
        public bool UseRawTextExtraction
        {
            get
            {
                return useRawTextExtraction;
            }
            set
            {
                useRawTextExtraction = value;
            }
        }
        /// <summary>
        /// Callers can only read this reference, which a constructor or Clone fixes. Its contents
        /// stay editable, and edits made through it are picked up by Serialize, Clone and
        /// ToSnapshot.
        /// </summary>
        public SeparateProcessOptions SeparateProcessOptions
        {
            get
            {
                return separateProcessOptions;
            }
        }
        private void SetSeparateProcessOptions(SeparateProcessOptions options)
        {
            separateProcessOptions = options;
        }
        public MetadataIndexingOptions MetadataIndexingOptions
        {
            get
            {
                return metadataIndexingOptions;
            }
        }
        private void SetMetadataIndexingOptions(MetadataIndexingOptions options)
        {
            metadataIndexingOptions = options;
        }
        public OcrIndexingOptions OcrIndexingOptions
        {
            get
            {
                return ocrIndexingOptions;
            }
        }
        private void SetOcrIndexingOptions(OcrIndexingOptions options)
        {
            ocrIndexingOptions = options;
        }
        public ImageIndexingOptions ImageIndexingOptions
        {
            get
            {
                return imageIndexingOptions;
            }
        }
        private void SetImageIndexingOptions(ImageIndexingOptions options)
        {
            imageIndexingOptions = options;
        }
        /// <summary>
        /// Writes the fields in the order the stream constructor reads them: thread count, async
        /// flag, encoding detection flag, nullable encoding and raw extraction flag, then the
        /// separate-process, metadata, OCR and image options. Encoding uses the nullable writer, so
        /// a null value round-trips as null.
        /// </summary>
        internal void Serialize(Stream stream)
        {
            // A set Cancellation can't be encoded, so the call throws ArgumentException before
            // anything is written.
            if (Cancellation != null)
            {
                throw new System.ArgumentException("Serialization of the Cancellation property is not supported.");
            }
            BinarySerializer.WriteVarInt(Threads, stream);
            BinarySerializer.Write(IsAsync, stream);
            BinarySerializer.Write(AutoDetectEncoding, stream);
            BinarySerializer.WriteNullableString(Encoding, stream);
            BinarySerializer.Write(UseRawTextExtraction, stream);
            SeparateProcessOptions.WriteTo(stream);
            MetadataIndexingOptions.Serialize(stream);
            OcrIndexingOptions.Serialize(stream);
            ImageIndexingOptions.Serialize(stream);
        }
    }
}
