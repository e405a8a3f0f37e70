/*
 * Holds four unsigned words and a signed count, each read and written through a pair of same-named
 * overloads. Every field starts at zero.
 */
namespace Aspose.Drawing.Internal
{
	internal sealed class QuadWordRecord
	{
		private uint first;
		private uint second;
		private uint third;
		private uint fourth;
		private int count;

		public QuadWordRecord()
		{
		}

		/// <summary>
		/// Sets only the first two words, so the third word, the fourth word and the count stay
		/// zero.
		/// </summary>
		public QuadWordRecord(uint firstValue, uint secondValue)
		{
			this.FirstValue(firstValue);
			this.SecondValue(secondValue);
		}

		public uint FirstValue()
		{
			return first;
		}

		public void FirstValue(uint value)
		{
			first = value;
		}

		public uint SecondValue()
		{
			return second;
		}

		public void SecondValue(uint value)
		{
			second = value;
		}

		public uint ThirdValue()
		{
			return third;
		}

		public void ThirdValue(uint value)
		{
			third = value;
		}

		public uint FourthValue()
		{
			return fourth;
		}

		public void FourthValue(uint value)
		{
			fourth = value;
		}

		public int Count()
		{
			return this.count;
		}

		public void Count(int value)
		{
			this.count = value;
		}
	}
}
