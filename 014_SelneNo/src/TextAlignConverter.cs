/*
 * Converts the four TextAlign values to and from lowercase keywords.
 */
using Aspose.Css.Model.Type;

    internal sealed class TextAlignConverter : EnumConverterBase<TextAlign>
    {
        public TextAlignConverter()
        {
        }

        /// <summary>
        /// Any value other than the four named ones throws ArgumentException.
        /// </summary>
        public override string ToString(TextAlign value) => value switch
        {
	        TextAlign.Center => "center",
	        TextAlign.Justify => "justify",
	        TextAlign.Left => "left",
	        TextAlign.Right => "right",
	        _ => throw new System.ArgumentException("Incorrect or unknown data")
        };

        public override bool TryParse(string text, out TextAlign value)
        {
            // Lowercased with the current culture, so "LEFT" parses as Left. Null text throws
            // NullReferenceException here.
            switch (text.ToLower())
            {
                case "center":
                    value = TextAlign.Center;
                    return true;
                case "justify":
                    value = TextAlign.Justify;
                    return true;
                case "left":
                    value = TextAlign.Left;
                    return true;
                case "right":
                    value = TextAlign.Right;
                    return true;
                default:
                    // Unrecognised text throws ArgumentException instead of returning false, so a
                    // call either returns true or throws.
                    throw new System.ArgumentException("Incorrect or unknown data");
            }
        }
    }
