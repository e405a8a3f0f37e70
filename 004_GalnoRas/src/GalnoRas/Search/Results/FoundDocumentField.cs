/*
 * Holds the match details for one named field of a found document: the field's occurrence count
 * and relevance, the search terms and term sequences found in it with a count for each, and one
 * int array per sequence entry. Instances are built only internally and exposed read-only.
 * FoundDocument writes each of its fields with WriteTo and rebuilds them with ReadFrom, and
 * Serialize and Deserialize wrap those same two methods around a MemoryStream. ReadFrom must read
 * values in exactly the order WriteTo writes them, because the binary stream carries no field
 * tags.
 */
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Results
{
	/// <summary>
	/// Found document field information.
	/// </summary>
	[ComVisible(false)]
	public class FoundDocumentField
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string _fieldName;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int _occurrenceCount;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly double _relevance;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string[] _terms;

		/// <summary>
		/// Count for each entry of _terms, matched by position. The two arrays are stored and
		/// serialized with separate lengths, so nothing here forces them to be equally long.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int[] _termsOccurrences;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string[][] _termSequences;

		/// <summary>
		/// Count for each entry of _termSequences, matched by position. As with the term counts,
		/// its length is written on its own and is not checked against the sequences.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int[] _termSequencesOccurrences;

        /// <summary>
        /// One int array per entry, reachable only through GetTermSequencePositions. The values are
        /// written and read as they are and are not interpreted in this class.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int[][] _termSequenceOccurrenceIndexes;

		/// <summary>
		/// Stores the given array references without copying or checking them. The public getters
		/// hand out these same arrays, so a caller that changes one changes this instance.
		/// </summary>
		internal FoundDocumentField(
            string fieldName, int occurrenceCount, double relevance,
			string[] terms, int[] termsOccurrences, 
			string[][] termSequences, int[] termSequencesOccurrences, int[][] termSequenceOccurrenceIndexes)
		{
			_fieldName = fieldName;
			_occurrenceCount = occurrenceCount;
			_relevance = relevance;
			_terms = terms;
			_termsOccurrences = termsOccurrences;
			_termSequences = termSequences;
			_termSequencesOccurrences = termSequencesOccurrences;
            _termSequenceOccurrenceIndexes = termSequenceOccurrenceIndexes;
		}

		/// <summary>
		/// Name of the document field.
		/// </summary>
		public string FieldName
		{
			get { return _fieldName; }
		}

		/// <summary>
		/// Number of occurrences of search terms in this document field.
		/// </summary>
		public int OccurrenceCount
		{
			get { return _occurrenceCount; }
		}

		/// <summary>
		/// Search terms encounted in this document field.
		/// </summary>
		public string[] Terms
		{
			get { return _terms; }
		}

		/// <summary>
		/// Number of occurrences of each search term in this document field.
		/// </summary>
		public int[] TermsOccurrences
		{
			get { return _termsOccurrences; }
		}

		/// <summary>
		/// Term sequences encounted in this document field.
		/// </summary>
		public string[][] TermSequences
		{
			get { return _termSequences; }
		}

		/// <summary>
		/// Number of occurrences of each term sequence in this document field.
		/// </summary>
		public int[] TermSequencesOccurrences
		{
			get { return _termSequencesOccurrences; }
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
		public static FoundDocumentField Deserialize(byte[] array)
		{
			using (Stream stream = new MemoryStream(array))
			{
				return ReadFrom(stream);
			}
		}

		/// <summary>
		/// Converts this instance to its equivalent string representation.
		/// </summary>
		/// <returns>String representation.</returns>
		public override string ToString()
		{
			return "Field=" + _fieldName + " Occurrences=" + _occurrenceCount;
		}

		internal double GetRelevance()
		{
			return _relevance;
		}

		/// <summary>
		/// Writes the values in a fixed order with no tags, so any change here must be mirrored in
		/// ReadFrom, and bytes already written in the old order would then be misread. Every array
		/// must be non-null, because each one's Length is read. For example, terms ["a","b"] with
		/// counts [3,1] are written as the terms array in BinarySerializer's string-array form,
		/// followed by the VarInts 2, 3 and 1.
		/// </summary>
		internal void WriteTo(Stream stream)
		{
			BinarySerializer.Write(_fieldName, stream);
			BinarySerializer.WriteVarInt(_occurrenceCount, stream);
			BinarySerializer.Write(_relevance, stream);
			BinarySerializer.Write(_terms, stream);
			BinarySerializer.WriteVarInt(_termsOccurrences.Length, stream);
            for (int i = 0; i < _termsOccurrences.Length; i++)
            {
                BinarySerializer.WriteVarInt(_termsOccurrences[i], stream);
            }
			// The number of sequences comes first, then each sequence through the same
			// string-array writer that ReadStrings reads back.
			BinarySerializer.WriteVarInt(_termSequences.Length, stream);
			for (int i = 0; i < _termSequences.Length; i++)
			{
				BinarySerializer.Write(_termSequences[i], stream);
			}
			BinarySerializer.WriteVarInt(_termSequencesOccurrences.Length, stream);
			for (int i = 0; i < _termSequencesOccurrences.Length; i++)
			{
				BinarySerializer.WriteVarInt(_termSequencesOccurrences[i], stream);
			}
            // The jagged array is written as its outer count, then each inner array's length
            // followed by its values, so the inner arrays may differ in length. An empty outer
            // array writes only its count of 0.
            BinarySerializer.WriteVarInt(_termSequenceOccurrenceIndexes.Length, stream);
            for (int i = 0; i < _termSequenceOccurrenceIndexes.Length; i++)
            {
                int[] termSeqOccurrences = _termSequenceOccurrenceIndexes[i];
                BinarySerializer.WriteVarInt(termSeqOccurrences.Length, stream);
                for (int j = 0; j < termSeqOccurrences.Length; j++)
                {
                    BinarySerializer.WriteVarInt(termSeqOccurrences[j], stream);
                }
            }
		}

		/// <summary>
		/// Reads back in WriteTo's order. Each count taken from the stream sizes a new array before
		/// its items are read, so a count of 0 gives an empty array rather than null.
		/// </summary>
		internal static FoundDocumentField ReadFrom(Stream stream)
		{
            string fieldName = BinarySerializer.ReadString(stream);
			int occurrenceCount = BinarySerializer.ReadVarInt(stream);
			double relevance = BinarySerializer.ReadDouble(stream);
			string[] terms = BinarySerializer.ReadStrings(stream);
			int[] termsOccurrences = new int[BinarySerializer.ReadVarInt(stream)];
			for (int i = 0; i < termsOccurrences.Length; i++)
			{
				termsOccurrences[i] = BinarySerializer.ReadVarInt(stream);
			}
			string[][] termSequences = new string[BinarySerializer.ReadVarInt(stream)][];
			for (int i = 0; i < termSequences.Length; i++)
			{
				termSequences[i] = BinarySerializer.ReadStrings(stream);
			}
			int[] termSequencesOccurrences = new int[BinarySerializer.ReadVarInt(stream)];
			for (int i = 0; i < termSequencesOccurrences.Length; i++)
			{
				termSequencesOccurrences[i] = BinarySerializer.ReadVarInt(stream);
			}
            int[][] termSequenceOccurrenceIndexes = new int[BinarySerializer.ReadVarInt(stream)][];
            for (int i = 0; i < termSequenceOccurrenceIndexes.Length; i++)
            {
                int[] termSeqOccurrences = new int[BinarySerializer.ReadVarInt(stream)];
                for (int j = 0; j < termSeqOccurrences.Length; j++)
                {
                    termSeqOccurrences[j] = BinarySerializer.ReadVarInt(stream);
                }
                termSequenceOccurrenceIndexes[i] = termSeqOccurrences;
            }
			return new FoundDocumentField(fieldName, occurrenceCount, relevance, terms, termsOccurrences, termSequences, termSequencesOccurrences, termSequenceOccurrenceIndexes);
		}

        /// <summary>
        /// Returns the stored jagged array itself, not a copy.
        /// </summary>
        internal int[][] GetTermSequencePositions()
        {
            return _termSequenceOccurrenceIndexes;
        }
	}
}
