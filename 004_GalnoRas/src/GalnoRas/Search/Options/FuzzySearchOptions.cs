using System;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Search.Results;

namespace GalnoRas.Search.Options
{
	/// <summary>
	/// Fuzzy search options. Specifies parameters of error-tolerant search.
	/// </summary>
	[ComVisible(false)]
	public class FuzzySearchOptions
	{
		private FuzzyAlgorithm fuzzyAlgorithm;

		/// <summary>
		/// By default a swapped letter pair counts as one mistake. This value is the last one in
		/// the serialized layout.
		/// </summary>
		private bool considerTranspositions = true;

		private bool enabled;

		private bool onlyBestResults;

		private byte onlyBestResultsRange;

		/// <summary>
		/// Defaults are: disabled, SimilarityLevel(0.5), OnlyBestResults off, range 0,
		/// transpositions on.
		/// </summary>
		internal FuzzySearchOptions()
		{
			fuzzyAlgorithm = new SimilarityLevel(0.5);
		}

		/// <summary>
		/// Must read in Serialize's order: Enabled, algorithm, OnlyBestResults, range,
		/// transpositions.
		/// </summary>
		internal FuzzySearchOptions(Stream stream)
		{
			Enabled = BinarySerializer.ReadBool(stream);
			fuzzyAlgorithm = FuzzyAlgorithm.Read(stream);
			OnlyBestResults = BinarySerializer.ReadBool(stream);
			OnlyBestResultsRange = BinarySerializer.ReadByte(stream);
			considerTranspositions = BinarySerializer.ReadBool(stream);
		}

		/// <summary>
		/// Gets or sets value that indicates whether error-tolerant search is enabled.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
			}
		}

		/// <summary>
		/// Gets or sets <see cref="T:GalnoRas.Search.Options.FuzzyAlgorithm" /> that is used for error tolerant search.
		/// </summary>
		public FuzzyAlgorithm FuzzyAlgorithm
		{
			get
			{
				return fuzzyAlgorithm;
			}
			set
			{
				// Rejecting null lets GetMistakeLimit and Serialize use the algorithm without
				// checks.
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				fuzzyAlgorithm = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether search results for most similar term variants should be returned, not all results.
		/// </summary>
		public bool OnlyBestResults
		{
			get
			{
				return onlyBestResults;
			}
			set
			{
				onlyBestResults = value;
			}
		}

		/// <summary>
		/// Gets or sets maximum search results <see cref="P:GalnoRas.Search.Results.SearchError.MistakeCount">mistake count</see>
		/// (distance from best results) to be returned if <see cref="P:GalnoRas.Search.Options.FuzzySearchOptions.OnlyBestResults" /> is set to <strong>true</strong>.
		/// Value 0 means to return only the best (less mistaken) results.
		/// </summary>
		public byte OnlyBestResultsRange
		{
			get
			{
				return onlyBestResultsRange;
			}
			set
			{
				onlyBestResultsRange = value;
			}
		}

		/// <summary>
		/// If true then transpositions (swapped letters for example "ba" instead of "ab") will be processed as one mistake.
		/// If false then transposition will be processed as two mistakes.
		/// </summary>
		public bool ConsiderTranspositions
		{
			get
			{
				return considerTranspositions;
			}
			set
			{
				considerTranspositions = value;
			}
		}

		/// <summary>
		/// Clamps the algorithm's result into a byte. For example, -2 gives 0, 300 gives 255 and 3
		/// gives 3.
		/// </summary>
		internal byte GetMistakeLimit(int termLength)
		{
			int maxMistakeCount = fuzzyAlgorithm.GetMaxMistakeCount(termLength);
			if (maxMistakeCount < 0)
			{
				return 0;
			}
			if (maxMistakeCount > 255)
			{
				return byte.MaxValue;
			}
			return (byte)maxMistakeCount;
		}

		internal void Serialize(Stream stream)
		{
			BinarySerializer.Write(Enabled, stream);
			fuzzyAlgorithm.Serialize(stream);
			BinarySerializer.Write(OnlyBestResults, stream);
			BinarySerializer.Write(OnlyBestResultsRange, stream);
			BinarySerializer.Write(considerTranspositions, stream);
		}
	}
}
