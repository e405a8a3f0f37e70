using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Results
{
	/// <summary>
	/// Found document information.
	/// </summary>
	[ComVisible(false)]
	public class FoundDocument
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly DocumentInfo _documentInfo;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _relevance;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int _occurrenceCount;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly FoundDocumentField[] _foundFields;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string[][] _termSequences;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string[] _attributes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool _hasImages;

		/// <summary>
		/// The arrays are stored as given, not copied, so the public getters expose the caller's
		/// instances and changes to them show through.
		/// </summary>
		internal FoundDocument(
			DocumentInfo documentInfo, double relevance, int occurrenceCount, FoundDocumentField[] foundFields, string[][] termSequences, string[] attributes, bool hasImages)
		{
			_documentInfo = documentInfo;
			_relevance = relevance;
			_occurrenceCount = occurrenceCount;
			_foundFields = foundFields;
			_termSequences = termSequences;
			_attributes = attributes;
            _hasImages = hasImages;
		}

		/// <summary>
		/// Document info.
		/// </summary>
		public DocumentInfo DocumentInfo
		{
			get { return _documentInfo; }
		}

		/// <summary>
		/// Search result relevance reflects how well document found fits to query. Values are in range [0, 1].
		/// </summary>
		public double Relevance
		{
			get { return _relevance; }
		}

		/// <summary>
		/// Number of occurrences of specified search terms.
		/// </summary>
		public int OccurrenceCount
		{
			get { return _occurrenceCount; }
		}

		/// <summary>
		/// Fields found in this document.
		/// </summary>
		public FoundDocumentField[] FoundFields
		{
			get { return _foundFields; }
		}

		/// <summary>
		/// Search terms used encounted in this document.
		/// </summary>
		public string[] Terms
		{
			// Computed anew on every read from the found fields, so each access builds a new
			// result.
			get { return ResultMerger.UnionTerms(_foundFields); }
		}

		/// <summary>
		/// Term sequences used to find this document.
		/// </summary>
		public string[][] TermSequences
		{
			get { return _termSequences; }
		}

        /// <summary>
        /// Document attributes.
        /// </summary>
        public string[] Attributes
        {
            get { return _attributes; }
        }

		/// <summary>
		/// Converts this instance to its equivalent string representation.
		/// </summary>
		/// <returns>String representation.</returns>
		public override string ToString()
		{
			// Throws if the fields array is null.
			return "Fields=" + _foundFields.Length + " Occurrences=" + _occurrenceCount;
		}

		/// <summary>
		/// Serializes this instance to byte array.
		/// </summary>
		/// <returns>This instance in serialized form.</returns>
		public byte[] Serialize()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				WriteTo(stream);
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Deserializes instance of this class from byte array.
		/// </summary>
		/// <param name="array">Byte array.</param>
		/// <returns>Deserialized object.</returns>
		public static FoundDocument Deserialize(byte[] array)
		{
			using (Stream stream = new MemoryStream(array))
			{
				return ReadFrom(stream);
			}
		}

        internal bool IsFlagged()
        {
            return _hasImages;
        }

		/// <summary>
		/// Used when the same document is found again. Repeated merges weight later values more: a,
		/// b, c merged in turn give a/4 + b/4 + c/2. For example, 0.8 merged with 0.4 gives 0.6.
		/// Two values in [0, 1] keep the result in [0, 1].
		/// </summary>
		internal void MergeRelevance(double anotherRelevance)
		{
			// Updating relevance to return some (arithmetic mean) compromise between two values
			_relevance = (_relevance + anotherRelevance) / 2;
		}

		/// <summary>
		/// The write order must match ReadFrom exactly. No format marker is written, so reordering
		/// or adding a field makes existing serialized bytes unreadable.
		/// </summary>
		internal void WriteTo(Stream stream)
		{
			_documentInfo.WriteTo(stream);

			BinarySerializer.Write(_relevance, stream);
			BinarySerializer.WriteVarInt(_occurrenceCount, stream);

			// Serializing found fields
			BinarySerializer.WriteVarInt(_foundFields.Length, stream);
			for (int i = 0; i < _foundFields.Length; i++)
			{
				_foundFields[i].WriteTo(stream);
			}

			// Serializing term sequences
			BinarySerializer.WriteVarInt(_termSequences.Length, stream);
			for (int i = 0; i < _termSequences.Length; i++)
			{
                string[] terms = _termSequences[i];
                BinarySerializer.WriteVarInt(terms.Length, stream);
                for (int j = 0; j < terms.Length; j++)
                {
                    BinarySerializer.Write(terms[j], stream);
                }
			}

            // Written before attributes although the constructor takes attributes first; ReadFrom
            // follows this stream order, not the parameter order.
            BinarySerializer.Write(_hasImages, stream);
            BinarySerializer.Write(_attributes, stream);
		}

		internal static FoundDocument ReadFrom(Stream stream)
		{
			DocumentInfo documentInfo = DocumentInfo.ReadFrom(stream);
			double relevance = BinarySerializer.ReadDouble(stream);
			int occurrenceCount = BinarySerializer.ReadVarInt(stream);

			// The element count comes first in the stream and sizes the array, so an empty list
			// reads back as a zero-length array, not null.
			FoundDocumentField[] foundFields = new FoundDocumentField[BinarySerializer.ReadVarInt(stream)];
			for (int i = 0; i < foundFields.Length; i++)
			{
				foundFields[i] = FoundDocumentField.ReadFrom(stream);
			}

			// Each sequence carries its own length prefix, so sequences of different lengths
			// round-trip.
			string[][] termSequences = new string[BinarySerializer.ReadVarInt(stream)][];
			for (int i = 0; i < termSequences.Length; i++)
			{
				string[] terms = new string[BinarySerializer.ReadVarInt(stream)];
                for (int j = 0; j < terms.Length; j++)
                {
                    terms[j] = BinarySerializer.ReadString(stream);
                }
                termSequences[i] = terms;
			}

            bool hasImages = BinarySerializer.ReadBool(stream);
            string[] attributes = BinarySerializer.ReadStrings(stream);
			return new FoundDocument(
				documentInfo, relevance, occurrenceCount, foundFields, termSequences, attributes, hasImages);
		}
	}
}
