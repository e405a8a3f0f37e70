/*
 * Copies a numeric parameter value onto one padding side of a table cell format, with the side
 * chosen by the parser's name.
 */
using ZenbeMex.Math;

namespace ZenbeMex.OoxmlRender.MathsNodes
{
	internal class DelimiterParser : ParameterParser
	{
		#region Constructors
		/// <summary>
		/// Parameter name.
		/// </summary>
		internal DelimiterParser(string name) : base(name)
		{ }
		#endregion

		#region Methods

		internal override void Parse(FloatingParameter parameter, ZenbeMex.Tables.CellFormat container)
		{
			double d;
			MathGaps gaps = parameter.Value;

			// A value that cannot be read as a double is ignored, so the cell format stays
			// unchanged.
			if (!TryGetParameterAsDouble(gaps, out d))
				return;

			// Names are matched case-sensitively, and any other name changes nothing.
			switch (Name)
			{
				case "pettingPaddingTop":
					container.TopPadding = d;
					break;
				case "pettingPaddingbottom":
					container.BottomPadding = d;
					break;
				case "pettingPaddingRight":
					container.RightPadding = d;
					break;
				case "pettingPaddingLeft":
					container.LeftPadding = d;
					break;
			}
		}
		#endregion
	}
}
