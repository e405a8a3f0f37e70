/*
 * Converts between knot type values and their text form in both directions, using the same
 * resource string for each type, so each of the four types written by GetKnotSpec parses back to
 * itself.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Stp.Items
{
	[ComVisible(false)]
	public class StepKnotTypeUtils
	{
		public static string GetKnotSpec(StepKnotType spec)
		{
			switch (spec)
			{
			case StepKnotType.UniformKnots:
				return ResourceStrings2.GetString(-923427684);
			case StepKnotType.QuasiUniformKnots:
				return ResourceStrings2.GetString(-923427736);
			case StepKnotType.PiecewiseBezierKnots:
				return ResourceStrings2.GetString(-923427762);
			case StepKnotType.Unspecified:
				return ResourceStrings2.GetString(-923434041);
			default:
				// Only the four listed types have a text form; any other value throws.
				throw new ArgumentOutOfRangeException("spec");
			}
		}

		public static StepKnotType ParseKnotSpec(string enumerationValue)
		{
			// Upper-casing makes the match ignore case, provided the resource strings are upper
			// case. A null input throws here. Any unmatched text, including the Unspecified
			// string, falls through to Unspecified rather than failing.
			string text = enumerationValue.ToUpperInvariant();
			if (text == ResourceStrings2.GetString(-923427684))
			{
				return StepKnotType.UniformKnots;
			}
			if (text == ResourceStrings2.GetString(-923427736))
			{
				return StepKnotType.QuasiUniformKnots;
			}
			if (text == ResourceStrings2.GetString(-923427762))
			{
				return StepKnotType.PiecewiseBezierKnots;
			}
			return StepKnotType.Unspecified;
		}
	}
}
