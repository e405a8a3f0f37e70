/*
 * Joins N(), a list label and its text, putting M() between label and text when K() holds and the
 * level trails with a tab.
 */
using ZenbeMex;
using ZenbeMex.Lists;

using SkiaSharp;










internal sealed class dCu : LCg
	{
		internal dCu(Paragraph paragraph, SUX first, SUX second, SUX third, SUX fourth, bool firstFlag, bool secondFlag) : base(paragraph, first, second, third, fourth, firstFlag, secondFlag)
		{
		}

		internal sealed override SUX LCgiFI(SUX label, SUX text, ListLevel level)
		{
			SUX result;
			if (this.K() && level != null)
			{
				if (level.TrailingCharacter == ListTrailingCharacter.Tab)
				{
					result = this.N() + label + this.M() + text;
					return result;
				}
			}
			else if (!YJ.Y(text.t()))
			{
				// Reached when K() fails or level is null, and taken only if YJ.Y(text.t()) is
				// false.
				result = this.N() + label + text;
				return result;
			}
			// Null for a non-tab level under K(), or when YJ.Y(text.t()) is true in the other
			// branch.
			result = null;
			return result;
		}
	}
