/// <summary>
/// Picks and runs one of six float operators for an ordered pair of FormatCode values. CreateFor
/// knows two groups of four codes, dlw, dkp, dlh, dls and 32, dkt, dkk, dkn, that map position for
/// position to the same operators. A pair whose first code comes earlier in its group gets
/// swapArguments false, and the reversed pair gets the same operator with true. Each Evaluate
/// method calls its Compute counterpart with the arguments flipped when swapArguments is set, so
/// subclasses implement only one direction.
/// </summary>
internal abstract class PairwiseOperator {

		/// <summary>
		/// Fixed at construction and used by all four Evaluate methods.
		/// </summary>
		private readonly bool swapArguments;

		protected PairwiseOperator(bool swapArguments)
		{
			this.swapArguments = swapArguments;
		}

		public static PairwiseOperator CreateFor(FormatCode first, FormatCode second)
		{
			switch (first)
			{
			case FormatCode.dlw:
				switch (second)
				{
				case FormatCode.dkp:
					return new FirstOperator(false);
				case FormatCode.dlh:
					return new SecondOperator(false);
				case FormatCode.dls:
					return new AlignmentCalculator(false);
				}
				break;
			case FormatCode.dkp:
				switch (second)
				{
				case FormatCode.dlw:
					return new FirstOperator(true);
				case FormatCode.dlh:
					return new FourthOperator(false);
				case FormatCode.dls:
					return new CenteredAnchorLayout(false);
				}
				break;
			case FormatCode.dlh:
				switch (second)
				{
				case FormatCode.dlw:
					return new SecondOperator(true);
				case FormatCode.dkp:
					return new FourthOperator(true);
				case FormatCode.dls:
					return new SixthOperator(false);
				}
				break;
			case FormatCode.dls:
				switch (second)
				{
				case FormatCode.dlw:
					return new AlignmentCalculator(true);
				case FormatCode.dkp:
					return new CenteredAnchorLayout(true);
				case FormatCode.dlh:
					return new SixthOperator(true);
				}
				break;
			case (FormatCode)32:
				switch (second)
				{
				case FormatCode.dkt:
					return new FirstOperator(false);
				case FormatCode.dkk:
					return new SecondOperator(false);
				case FormatCode.dkn:
					return new AlignmentCalculator(false);
				}
				break;
			case FormatCode.dkt:
				switch (second)
				{
				case FormatCode.dkk:
					return new FourthOperator(false);
				case FormatCode.dkn:
					return new CenteredAnchorLayout(false);
				}
				// The value 32 is tested after the switch, with the same result as a case would
				// give.
				if (second == (FormatCode)32)
				{
					return new FirstOperator(true);
				}
				break;
			case FormatCode.dkk:
				switch (second)
				{
				case FormatCode.dkt:
					return new FourthOperator(true);
				case FormatCode.dkn:
					return new SixthOperator(false);
				}
				if (second == (FormatCode)32)
				{
					return new SecondOperator(true);
				}
				break;
			case FormatCode.dkn:
				switch (second)
				{
				case FormatCode.dkt:
					return new CenteredAnchorLayout(true);
				case FormatCode.dkk:
					return new SixthOperator(true);
				}
				if (second == (FormatCode)32)
				{
					return new AlignmentCalculator(true);
				}
				break;
			}
			// Equal codes, codes from different groups and codes not listed all fall back to
			// AlignmentCalculator without swapping.
			return new AlignmentCalculator(false);
		}

		/// <summary>
		/// For example, CreateFor(dlh, dkp) gives FourthOperator(true), so EvaluateFirst(2, 5)
		/// returns ComputeFirst(5, 2), the same result FourthOperator(false) gives for (dkp, dlh)
		/// with (5, 2).
		/// </summary>
		public float EvaluateFirst(float first, float second)
		{
			if (!swapArguments)
			{
				return ComputeFirst(first, second);
			}
			return ComputeFirst(second, first);
		}

		protected abstract float ComputeFirst(float first, float second);

		public float EvaluateSecond(float first, float second)
		{
			if (!swapArguments)
			{
				return ComputeSecond(first, second);
			}
			return ComputeSecond(second, first);
		}

		protected abstract float ComputeSecond(float first, float second);

		public float EvaluateThird(float first, float second)
		{
			if (!swapArguments)
			{
				return ComputeThird(first, second);
			}
			return ComputeThird(second, first);
		}

		protected abstract float ComputeThird(float first, float second);

		public float EvaluateFourth(float first, float second)
		{
			if (!swapArguments)
			{
				return ComputeFourth(first, second);
			}
			return ComputeFourth(second, first);
		}

		protected abstract float ComputeFourth(float first, float second);
	}
