/*
 * Wraps a string that must not be null or blank, as judged by TextFlow.IsNullOrBlank, and checks
 * this on construction and in every SetText call. Equality is ordinal on the text, and Join builds
 * an instance from the concatenated text of component values.
 */
using System;
    using System.Collections.Generic;
    using System.Text;

    internal sealed class NonBlankText : IEquatable<NonBlankText>
    {
        private string text = null;

        internal NonBlankText(string value)
        {
            if (TextFlow.IsNullOrBlank(value))
            {
                throw new ArgumentException(string.Format(StringTable.Lookup(678475355), StringTable.Lookup(678502735)), StringTable.Lookup(678502739));
            }

            text = value;
        }

        public string Text()
        {
            return text;
        }

        public void SetText(string value)
        {
            if (TextFlow.IsNullOrBlank(value))
            {
                throw new ArgumentException(string.Format(StringTable.Lookup(678475355), StringTable.Lookup(678502735)), StringTable.Lookup(678502568));
            }

            text = value;
        }

        /// <summary>
        /// Ordinal comparison makes equality case-sensitive; text is not null here because both the
        /// constructor and SetText reject null.
        /// </summary>
        public bool Equals(NonBlankText other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (other == null)
            {
                return false;
            }

            return text.Equals(other.text, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as NonBlankText);
        }

        public override string ToString()
        {
            return text;
        }

        /// <summary>
        /// Returns null when the list is reported empty. Otherwise the components are appended with
        /// no separator and the result is trimmed, so a list whose text is only whitespace throws
        /// from the constructor.
        /// </summary>
        public static NonBlankText Join(List<ComponentValueItem> components)
        {
            if (EnumerableExtensions.IsEmptySequence(components))
            {
                return null;
            }

            StringBuilder buffer = StringBuilderPool.RentBuilder();
            foreach (ComponentValueItem component in components)
            {
                buffer.Append(component.ToString());
            }

            return new NonBlankText(StringBuilderPool.ReturnBuilder(buffer).Trim());
        }
    }
