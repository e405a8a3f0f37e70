namespace GalnoRas.Search.Options
{
	using System;
	using System.IO;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Represents a similarity algorithm that is based on a table of the discrete function.
	/// </summary>
	/// <example>
	/// This method shows how to search for documents that contain fuzzy and similar words.
	/// <code source="..\Examples\DotNet\Default.aspx.cs" region="Search for fuzzy and similar words" lang="C#" />
	/// </example>
	/// <example>
	/// This method shows how to search for documents that contain fuzzy and similar words.
	/// <code source="..\Examples\VBNet\Default.aspx.vb" region="Search for fuzzy and similar words" lang="VB.NET" />
	/// </example>
	/// <example>
	/// This method shows how to search for documents that contain fuzzy and similar words.
	/// <code source="..\Examples\CSharp\SearchTheIndex.cs" region="Search for fuzzy and similar words" lang="C#" />
	/// </example>
	/// <example>
	/// This method shows how to search for documents that contain fuzzy and similar words.
	/// <code source="..\Examples\VisualBasic\SearchTheIndex.vb" region="Search for fuzzy and similar words" lang="Visual Basic" />
	/// </example>
	[ComVisible(false)]
	public class TableDiscreteFunction : FuzzyAlgorithm
	{
		private readonly int index;
		private readonly int[] table;

		/// <summary>
		/// Initializes new instance of <see cref="TableDiscreteFunction" /> class.
		/// </summary>
		/// <param name="offsetOfInputs">Offset of the inputs. Inputs are integers. 
		/// A value of the <paramref name="offsetOfInputs" /> parameter specifies an offset
		/// between an input and the second item of <paramref name="tableOfOutputs"/> array.
		/// For example, if the input is lesser than 1 + <paramref name="offsetOfInputs" />,
		/// the maximal number of mistakes is equal to <paramref name="tableOfOutputs"/>[0].
		/// </param>
		/// <param name="tableOfOutputs">Table of the discrete function. Each item of the 
		/// table specifies the maximal number of mistakes for the input number calculated
		/// following this formula:
		/// 
		/// input = index + offsetOfInputs
		/// 
		/// where index is an index of an item of <paramref name="tableOfOutputs"/> array.</param>
		public TableDiscreteFunction(int offsetOfInputs, int[] tableOfOutputs) 
		{ 
			if (tableOfOutputs == null)
				throw new ArgumentNullException("tableOfOutputs"); 

			if (tableOfOutputs.Length == 0)
				throw new ArgumentException("Number of the table elements must be greater than 0.", "tableOfOutputs"); 

			// The array is kept by reference, not copied, so later changes to the caller's array
			// change the results of this instance.
			index = offsetOfInputs; 
			table = tableOfOutputs; 
		}

		/// <summary>
		/// Reads only the offset and the table, so the stream must already be past the algorithm
		/// type tag that Serialize writes first.
		/// </summary>
		internal TableDiscreteFunction(Stream stream) 
		{ 
			index = BinarySerializer.ReadVarInt(stream); 
			table = BinarySerializer.ReadInts(stream); 
		}

		/// <summary>
		/// Initializes new instance of <see cref="TableDiscreteFunction" /> class.
		/// </summary>
		/// <param name="firstStepLevel">First step level.</param>
		/// <param name="steps">Steps of the function. Each step of the 
		/// function includes the lower limit of the similar term length
		/// and the maximal number of mistakes among this term length.</param>
		public TableDiscreteFunction(int firstStepLevel, params Step[] steps)
		{
			if (steps == null)
				throw new ArgumentNullException("steps");

			// Nulls are rejected before the order check, because that check reads LowerLimit of
			// every step.
			for (int i = 0; i < steps.Length; i++)
				if (steps[i] == null)
					throw new ArgumentNullException("steps");

			// Strictly increasing limits keep the table length positive and stop the step ranges
			// filled below from overlapping.
			for (int i = 1; i < steps.Length; i++)
				if (steps[i - 1].LowerLimit >= steps[i].LowerLimit)
					throw new ArgumentException("Limits of steps must be strictly increasing.", "steps");

			// With no steps, a one-slot table maps every term length to firstStepLevel.
			if (steps.Length == 0)
			{
				index = 0;
				table = new[] { firstStepLevel };
			}
			else
			{
				// Example: firstStepLevel 0 with lower limits 3 and 6 and levels 1 and 2 gives
				// offset 2 and table {0, 1, 1, 1, 2}. Lengths up to 2 get 0, lengths 3 to 5 get 1,
				// and lengths 6 or more get 2.
				table = new int[
					steps[steps.Length - 1].LowerLimit -
                    steps[0].LowerLimit + 2];
				table[0] = firstStepLevel;
				// Slot 0 covers every length below the first lower limit, so the offset sits one
				// below that limit and the first step starts at slot 1.
				index = steps[0].LowerLimit - 1;
				for (int i = 0, num = steps.Length - 1; i < num; i++)
				{
					Step step = steps[i];
					int level = step.Level;
					Step nextStep = steps[i + 1];
					int start = step.LowerLimit - index;
					int end = nextStep.LowerLimit - index;
					for (int j = start; j < end; j++)
						table[j] = level;
				}
				// The last step has no upper bound, and lookups past the end of the table fall
				// back to this slot.
				table[table.Length - 1] = steps[steps.Length - 1].Level;
			}
		}

		/// <summary>
		/// Gets similarity level for a term of the specified length.
		/// </summary>
		/// <param name="termLength">Term length.</param>
		/// <returns>The similarity level.</returns>
		public override double GetSimilarityLevel(int termLength)
		{
			int maxMistakeCount = GetMaxMistakeCount(termLength);
			// Example: 1 allowed mistake at length 5 gives 0.8. A term length of 0 makes the
			// double division yield infinity or NaN instead of throwing.
			return 1.0 - (double)maxMistakeCount / termLength;
		}

		/// <summary>
		/// Gets the maximal number of mistakes for a term of the specified length.
		/// </summary>
		/// <param name="termLength">Term length.</param>
		/// <returns>The maximal number of mistakes.</returns>
		public override int GetMaxMistakeCount(int termLength)
		{
			// Lengths below the table's range use slot 0 and lengths above it use the last slot,
			// so any integer length is accepted.
			int n = termLength - index;
			if (n <= 0)
				return table[0];
			if (n >= table.Length)
				return table[table.Length - 1];
			return table[n];
		}

		internal int GetOffset()
		{
			return this.index;
		}

		/// <summary>
		/// Returns the stored array itself, not a copy, so changes to it alter this instance.
		/// </summary>
		internal int[] GetOutputTable()
		{
			return this.table;
		}

		internal override ComparisonSetting GetAlgType()
		{
			return ComparisonSetting.TableDiscreteFunction;
		}

		internal override void Serialize(Stream stream)
		{
			BinarySerializer.WriteVarInt((int)this.GetAlgType(), stream);
			BinarySerializer.WriteVarInt(this.index, stream);
			BinarySerializer.Write(this.table, stream);
		}
	}
}
