using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// Represents options of text editing.
    /// </summary>
    [ComVisibleAttribute(false)]
    public class TextEditOptions : IEditOptions
    {
        /// <summary>
        /// Gets or sets text encoding of <see cref="System.IO.Stream"/> which will be parsed.
        /// </summary>
        public Encoding Encoding { get; set; }

        /// <summary>
        /// Gets or sets value, which indicates whether lists in text should be recognized.
        /// </summary>
        public bool RecognizeLists { get; set; }

        /// <summary>
        /// Gets or sets the options, which defines how to process leading spaces.
        /// </summary>
        public TextLeadingSpacesOptions LeadingSpaces { get; set; }

        /// <summary>
        /// Gets or sets the options, which defines how to process trailing spaces.
        /// </summary>
        public TextTrailingSpacesOptions TrailingSpaces { get; set; }

        /// <summary>
        /// Gets or sets value, indicates whether to paginate document while editing.
        /// </summary>
        public bool EnablePagination { get; set; }

        /// <summary>
        /// Gets or sets text directions, which will be used in parsed result.
        /// For <see cref="TextDirection.LeftToRight"/> and <see cref="TextDirection.RightToLeft"/> <see cref="System.Xml.XmlWriter"/> will be used.
        /// For <see cref="TextDirection.RightToLeftPlaceholder"/> simple <see cref="System.Text.StringBuilder"/> will be used which help you to make sure that output data will be as expected.
        /// </summary>
        /// <exception cref="InvalidEnumArgumentException">Occurs when valuse doesn't initialize any property of TextDirection enum.</exception>
        public TextDirection Direction
        {
            get
            {
                return _direction;
            }
            set
            {
                // Rejects integer casts that match no named member, such as (TextDirection)99, so
                // the setter can never store an undefined direction.
                if (!Enum.IsDefined(typeof(TextDirection), value))
                {
                    // The exception carries the parameter name, the raw integer and the enum type,
                    // which identifies the bad value.
                    throw new InvalidEnumArgumentException("value", (int)value, value.GetType());
                }

                _direction = value;
            }
        }

        /// <summary>
        /// No constructor assigns this field, so Direction starts at the enum's zero value without
        /// ever passing the setter's check.
        /// </summary>
        private TextDirection _direction;
    }
}
