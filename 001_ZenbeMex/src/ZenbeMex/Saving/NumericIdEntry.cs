/*
 * Builds an entry from the number in the ten characters at index 8 of the source, named by a fixed
 * prefix plus those characters; mWa1RIi reports 0.
 */
using ZenbeMex.Fields;
using ZenbeMex.Tables;

namespace ZenbeMex.Saving
{
	internal sealed class NumericIdEntry : mWa
	{
		private NumericIdEntry(string source, string name, int number) : base(number, source, name, number)
		{
		}

		internal static NumericIdEntry Parse(string source)
		{
			// Sources shorter than 18 characters make Substring throw; int.MinValue from Tf.T
			// makes Parse return null.
			string text = source.Substring(8, 10);
			int num = Tf.T(text);
			if (num == -2147483648)
			{
				return null;
			}
			return new NumericIdEntry(source, iEb.i(-612424481) + text, num);
		}

		internal override int mWa1RIi
		{
			get
			{
				return 0;
			}
		}
	}
}
