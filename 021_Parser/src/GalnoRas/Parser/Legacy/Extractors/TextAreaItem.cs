/*
 * Holds one text area as a required rectangle, its text, its text properties and its baseline.
 * Null text and null properties are replaced with empty defaults, so the public getters never
 * return null.
 */
using System;

namespace GalnoRas.Parser.Legacy.Extractors
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class TextAreaItem
    {
        public TextAreaItem(Rectangle rectangle, string text, TextProperties textProperties, double baseLine)
        {
            // Only the rectangle is rejected when null. The baseline is stored as given, with no
            // range check.
            if (rectangle == null)
            {
                throw new ArgumentNullException(StringResources.Get(-1213571378));
            }

            Rectangle = rectangle;
            Text = text ?? string.Empty;
            TextProperties = textProperties == null ? TextProperties.Empty : textProperties;
            BaseLine = baseLine;
        }

        public Rectangle Rectangle { get; private set; }

        public double BaseLine { get; private set; }

        public string Text { get; private set; }

        public TextProperties TextProperties { get; private set; }
    }
}
