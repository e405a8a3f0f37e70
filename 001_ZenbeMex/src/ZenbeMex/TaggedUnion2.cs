/*
 * Holds either an ImportFlagBits or an ImportFlagByte, with a guv tag recording which constructor
 * built it. Each constructor resets the whole struct, sets the tag and stores its one value. The
 * other case's nullable field stays empty, so its getter throws, as Nullable.Value does on an
 * empty value. Callers should check GetActiveCase first.
 */
using System.Diagnostics;
using ZenbeMex.Fields;
using ns88;

namespace ZenbeMex
{
	internal struct TaggedUnion2
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private guv activeCase;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ImportFlagByte? secondCase;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ImportFlagBits? firstCase;

		public TaggedUnion2(ImportFlagBits d)
		{
			this = default(TaggedUnion2);
			SetActiveCase(guv.FlagBits);
			firstCase = d;
		}

		public TaggedUnion2(ImportFlagByte d)
		{
			this = default(TaggedUnion2);
			SetActiveCase(guv.FlagByte);
			secondCase = d;
		}

		public guv GetActiveCase()
		{
			return activeCase;
		}

		private void SetActiveCase(guv d)
		{
			activeCase = d;
		}

		public ImportFlagByte GetSecondCase()
		{
			return secondCase.Value;
		}

		private void SetSecondCase(ImportFlagByte d)
		{
			secondCase = d;
		}

		public ImportFlagBits GetFirstCase()
		{
			return firstCase.Value;
		}

		private void SetFirstCase(ImportFlagBits d)
		{
			firstCase = d;
		}
	}
}
