/*
 * Wraps one font format as a text node's style, adding a copy method and value equality based on
 * that font format alone.
 */
using System;
using GalnoRas.Comparison.Diagram.ComparisonParagraphStyleElement;

namespace GalnoRas.Comparison.Diagram
{
	internal class ComparisonTextStyle : IStyledText, ComparisonStyle2
	{
		private IFontFormat styleText;

		public IFontFormat StyleText
		{
			get
			{
				return styleText;
			}
			set
			{
				styleText = value;
			}
		}

		internal ComparisonTextStyle()
		{
			StyleText = new ComparisonTxTStyle();
		}

		/// <summary>
		/// The copy first gets a default font format from the constructor, then replaces it with
		/// whatever StyleText.Clone returns.
		/// </summary>
		public IStyledText Clone()
		{
			ComparisonTextStyle comparisonTextStyle = new ComparisonTextStyle();
			comparisonTextStyle.StyleText = StyleText.Clone();
			return comparisonTextStyle;
		}

		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			ComparisonTextStyle comparisonTextStyle = (ComparisonTextStyle)obj;
			return BoolArrays.AllTrue(new bool[1] { StyleText.Equals(comparisonTextStyle.StyleText) });
		}

		public override int GetHashCode()
		{
			// A null StyleText hashes to 0, which gives 391. Otherwise the result is 391 plus the
			// font format's hash, so equal font formats give equal hashes.
			int hash = 391;
			int styleHash = StyleText != null ? StyleText.GetHashCode() : 0;
			return hash + styleHash;
		}
	}
}
