/*
 * Holds the value of the page rule's size property as a state byte plus width and height lengths,
 * and turns it back into CSS text. SerializeDefault checks in turn for auto, then explicit
 * dimensions, then a predefined size and/or orientation, reading each through helper methods over
 * the stored fields. Equality and the hash combine all three fields, so two values with the same
 * state but different lengths are not equal.
 */
using System;
using System.Diagnostics;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal sealed partial class PageSelector
{
    internal partial struct PageSizeValue : IEquatable<PageSizeValue>, ICssDataType, IEquatable<ICssDataType>, IValueItem, ICssValue, IEquatable<IValueItem>
    {
        public const string Name = "size";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte _state;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Length _width;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Length _height;

        private PageSizeValue(byte state, Length width, Length height)
        {
            _state = state;
            _width = width;
            _height = height;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly PageSizeValue Default = new PageSizeValue(0, Length.UnitlessZero, Length.UnitlessZero);

        public string SerializeDefault()
        {
            if (IsAuto()) return "auto";
            // Equal width and height collapse to one length: 10cm by 10cm writes "10cm", while
            // 10cm by 15cm writes "10cm 15cm".
            if (this.HasDimensions())
            {
                //// differentiate for square page
                return GetWidth() == GetHeight() ? GetWidth().SerializeDefault() : GetWidth().SerializeDefault() + " " + GetHeight().SerializeDefault();
            }

            // With neither a size keyword nor an orientation there is nothing to write, so this
            // state throws instead of returning empty text.
            if (GetPredefinedSize() == PageSize2.Unspecified && GetOrientation() == PageOrientation2.Absent) throw new InvalidOperationException("Internal error — PageRule.Size instance has invalid state, because it is in predefined page size state, but both 'orientation' and 'predefined page size' entities are absent");

            // Both parts present: A4 with Landscape writes "A4 landscape", with the size first and
            // the enum name lowercased.
            if (GetPredefinedSize() != PageSize2.Unspecified && GetOrientation() != PageOrientation2.Absent) return GetPredefinedSize().SerializeDefault() + " " + GetOrientation().ToString().ToLowerInvariant();

            // Exactly one part is present here, so the result is either the size keyword alone or
            // the orientation alone, e.g. "portrait".
            return GetPredefinedSize() != PageSize2.Unspecified && GetOrientation() == PageOrientation2.Absent
                ? GetPredefinedSize().SerializeDefault()
                : GetOrientation().ToString().ToLowerInvariant();
        }

        public bool Equals(PageSizeValue other) => _state == other._state && _width == other._width && _height == other._height;
        public bool Equals(ICssDataType other) => other is PageSizeValue && Equals((PageSizeValue)other);
        public bool Equals(IValueItem other) => other is PageSizeValue && Equals((PageSizeValue)other);
        public override bool Equals(object other) => other is PageSizeValue && Equals((PageSizeValue)other);

        public static bool operator ==(PageSizeValue left, PageSizeValue right) => left.Equals(right);
        public static bool operator !=(PageSizeValue left, PageSizeValue right) => !left.Equals(right);

        /// <summary>
        /// Folds in all three fields that Equals compares, so equal values always hash equal.
        /// </summary>
        public override int GetHashCode() => (((((_state * 397) ^ _width.GetHashCode()) * 397) ^ _height.GetHashCode()));
    }
}
