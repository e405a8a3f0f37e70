using System;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
	/// <summary>
	/// Specifies fuzzy algorithm that is used for error tolerant search.
	/// </summary>
	[ComVisible(false)]
	public abstract class FuzzyAlgorithm
	{
		/// <summary>
		/// Gets minimum number of letters that should match in text and term of given length.
		/// </summary>
		/// <param name="termLength">Term length in letters.</param>
		/// <returns>Level of terms' similarity in range from 0 to 1.</returns>
		public abstract double GetSimilarityLevel(int termLength);

		/// <summary>
		/// Gets maximum number of mistakes for term of given length.
		/// </summary>
		/// <param name="termLength">Term length in letters.</param>
		/// <returns>Maximum number of mistakes. May be negative.</returns>
		public abstract int GetMaxMistakeCount(int termLength);

		internal abstract ComparisonSetting GetComparisonSetting();

		internal abstract void Serialize(Stream stream);

		/// <summary>
		/// The var-int tag is read as a ComparisonSetting and the matching type's stream
		/// constructor reads the rest. Any other tag throws NotSupportedException.
		/// </summary>
		internal static FuzzyAlgorithm Read(Stream stream)
		{
			ComparisonSetting val = (ComparisonSetting)BinarySerializer.ReadVarInt(stream);
			switch (val)
			{
			default:
				throw new NotSupportedException("The fuzzy algorithm type is not supported: " + val.ToString());
			case ComparisonSetting.SimilarityLevel:
				return new SimilarityLevel(stream);
			case ComparisonSetting.TableDiscreteFunction:
				return new TableDiscreteFunction(stream);
			}
		}
	}
}
