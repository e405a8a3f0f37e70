using System;

internal sealed class FormatTextConverter : ValueConverter<ShapeCombinationType>
{
        /// <summary>
        /// Converts enum value to its string value.
        /// </summary>
        /// <param name="enumValue">Enum value</param>
        /// <returns>The enum value string representation</returns>
	public override string Encode(ShapeCombinationType enumValue)
	{
		switch (enumValue)
		{
			case ShapeCombinationType.None:
				return StringDecoder.DecodeString(312698899);
			case ShapeCombinationType.And:
				return StringDecoder.DecodeString(312698911);
			case ShapeCombinationType.Or:
				return StringDecoder.DecodeString(312699570);
			case ShapeCombinationType.Xor:
				return StringDecoder.DecodeString(312695884);
			default:
				throw new ArgumentException(StringDecoder.DecodeString(312690325));
		}
	}

        /// <summary>
        /// Converts string name value to the Enum object value.
        /// </summary>
        /// <param name="stringValue">String value</param>
        /// <param name="enumValue">Enum value</param>
        /// <returns><c>True</c> value if the enum value is successfully converted from given string.</returns>
	public override bool TryParse(string stringValue, out ShapeCombinationType enumValue)
	{
		// Lowercasing makes the match case-insensitive; a null string throws here.
		string value = stringValue.ToLower();
		if (value == StringDecoder.DecodeString(312698899))
		{
			enumValue = ShapeCombinationType.None;
			return true;
		}
		if (value == StringDecoder.DecodeString(312698911))
		{
			enumValue = ShapeCombinationType.And;
			return true;
		}
		if (value == StringDecoder.DecodeString(312699570))
		{
			enumValue = ShapeCombinationType.Or;
			return true;
		}
		if (value == StringDecoder.DecodeString(312695884))
		{
			enumValue = ShapeCombinationType.Xor;
			return true;
		}
		// Unknown names throw, with a different message id than Encode uses, so this method never
		// returns false.
		throw new ArgumentException(StringDecoder.DecodeString(312694503));
	}
}

internal sealed class TextDrawCommand {
	private readonly string text;
	/// <summary>
	/// The constructor always overwrites this initial value.
	/// </summary>
	private System.Drawing.PointF position = System.Drawing.PointF.Empty;

	internal TextDrawCommand(string text, System.Drawing.PointF position) {
		this.text = text;
		this.position = position;
		}

	internal void Draw(ActionTarget target) {
		// The casts truncate toward zero, so 12.9 becomes 12 and -3.7 becomes -3; the invariant
		// form keeps the digits the same in every culture.
		string x = ValueConverter2.ToInvariantString((int)this.position.X);
		string y = ValueConverter2.ToInvariantString((int)this.position.Y);

		// Arguments go in the order text, x, y.
		target.AddCommand(StringDecoder.DecodeString(312835054), this.text, x, y);
		}
	}
