using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Always holds at least two stops: index 0 is first, index 1 is second, and index i &gt;= 2 maps
/// to additionalStops[i - 2]. The list stays null until a third stop is added.
/// </summary>
internal abstract class ColorStopCollection
    : IEnumerable<ColorStop2>
{
    /// <summary>
    /// Data member for <see cref="GetFirst"/>
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ColorStop2 first;

    /// <summary>
    /// Data member for <see cref="GetSecond"/>
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ColorStop2 second;

    /// <summary>
    /// Data member for the color-stops after the second one.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<ColorStop2> additionalStops;

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorStopCollection"/> class.
    /// </summary>
    /// <param name="startColor">The start color.</param>
    /// <param name="endColor">The end color.</param>
    protected ColorStopCollection(ColorStop2 startColor, ColorStop2 endColor)
    {
        this.first = startColor;
        this.second = endColor;
    }

    /// <summary>
    /// Gets the start color-stop of this gradient.
    /// </summary>
    public ColorStop2 GetFirst()
    {
        return this.first;
    }

    /// <summary>
    /// Sets the start color-stop of this gradient.
    /// </summary>
    /// <param name="value">The start color.</param>
    public void SetFirst(ColorStop2 value)
    {
        this.first = value;
    }

    /// <summary>
    /// Gets the end color-stop of this gradient.
    /// </summary>
    public ColorStop2 GetSecond()
    {
        return this.second;
    }

    /// <summary>
    /// Sets the end color-stop of this gradient.
    /// </summary>
    /// <param name="value">The end color.</param>
    public void SetSecond(ColorStop2 value)
    {
        this.second = value;
    }

    /// <summary>
    /// Gets the specified element.
    /// </summary>
    /// <param name="i">The index of the element to get.</param>
    /// <returns>A specified element.</returns>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ColorStop2 this[int i]
    {
        get
        {
            if (i < 0) {
                throw new ArgumentOutOfRangeException("i", i, "Index cannot be negative");
            }

            if (i >= this.GetCount()) {
                throw new ArgumentOutOfRangeException("i", i, "Index exceeds the count of color stops in this linear gradient");
            }

            if (i == 0) {
                return this.first;
            }

            if (i == 1) {
                return this.second;
            }

            return this.additionalStops[i - 2];
        }

        set
        {
            if (i < 0) {
                throw new ArgumentOutOfRangeException(
                     "i", i, "Index cannot be negative");
            }

            if (i >= this.GetCount()) {
                throw new ArgumentOutOfRangeException(
                     "i", i, "Index exceeds the count of color stops in this linear gradient");
            }

            if (i == 0) {
                this.first = value;
            }
            else if (i == 1) {
                this.second = value;
            }
            else {
                this.additionalStops[i - 2] = value;
            }
        }
    }

    /// <summary>
    /// Adds the specified color-stop at the end of this gradient.
    /// </summary>
    /// <param name="item">
    /// The color-stop to add.
    /// </param>
    public void Append(ColorStop2 item)
    {
        if (this.additionalStops == null) {
            this.additionalStops = new List<ColorStop2>();
        }

        this.additionalStops.Add(item);
    }

    /// <summary>
    /// Adds the specified color at the start of this gradient.
    /// </summary>
    /// <param name="item">
    /// The start color-stop.
    /// </param>
    public void Prepend(ColorStop2 item)
    {
        if (this.additionalStops == null) {
            this.additionalStops = new List<ColorStop2>();
        }

        // Shifts every stop one place right: [A, B, C] with X prepended becomes [X, A, B, C], the
        // old second moving to the front of the extra list.
        this.additionalStops.Insert(0, this.second);
        this.second = this.first;
        this.first = item;
    }

    /// <summary>
    /// Inserts the specified color-stop into this gradient at the specified position.
    /// </summary>
    /// <param name="index">
    /// The position to insert.
    /// </param>
    /// <param name="item">
    /// The color-stop to insert.
    /// </param>
    public void Insert(int index, ColorStop2 item)
    {
        if (index < 0) {
            throw new ArgumentOutOfRangeException("index", index,
                 "Index cannot be negative");
        }

        if (index > this.GetCount()) {
            throw new ArgumentOutOfRangeException("index", index,
                "Index exceeds the count of color stops in this linear gradient");
        }

        // Index equal to the count appends. Because the count is never below 2, index 0 and 1
        // never reach this branch.
        if (index == this.GetCount()) {
            this.Append(item);
        }
        else if (index == 0) {
            this.Prepend(item);
        }
        else if (index == 1) {
            if (this.additionalStops == null) {
                this.additionalStops = new List<ColorStop2>();
            }

            // Example: [A, B, C] with X inserted at 1 gives [A, X, B, C]; the old second becomes
            // the first extra stop.
            this.additionalStops.Insert(0, this.second);
            this.second = item;
        }
        else {
            if (this.additionalStops == null) {
                this.additionalStops = new List<ColorStop2>();
            }

            this.additionalStops.Insert(index - 2, item);
        }
    }

    /// <summary>
    /// Removes the specified color from this gradient at the specified position.
    /// </summary>
    /// <param name="index">
    /// The position to remove.
    /// </param>
    public ColorStop2 RemoveAt(int index)
    {
        if (index < 0) {
            throw new ArgumentOutOfRangeException("index", index,
                 "Index cannot be negative");
        }

        if (index >= this.GetCount()) {
            throw new ArgumentOutOfRangeException("index", index,
                 "Index exceeds the count of color stops in this linear gradient");
        }

        // Removal below two stops is refused, so in the branches below a count above 2 guarantees
        // additionalStops[0] exists.
        if (this.GetCount() == 2) {
            throw new InvalidOperationException(
                "Cannot remove a color stop, because this linear gradient contains a minimal count of items (2)");
        }

        // Example: removing index 0 from [A, B, C] returns A and leaves [B, C], pulling the first
        // extra stop up into second.
        if (index == 0) {
            var retValue = this.first;
            this.first = this.second;
            this.second = this.additionalStops[0];
            this.additionalStops.RemoveAt(0);
            return retValue;
        }
        else if (index == 1) {
            var retValue = this.second;
            this.second = this.additionalStops[0];
            this.additionalStops.RemoveAt(0);
            return retValue;
        }
        else {
            var retValue = this.additionalStops[index - 2];
            this.additionalStops.RemoveAt(index - 2);
            return retValue;
        }
    }

    /// <summary>
    /// Gets the count of color-stops in this linear gradient.
    /// </summary>
    public int GetCount()
    {
        // Covers both the never-created list and a list emptied by RemoveAt, so both count as
        // exactly two stops.
        if (SequenceUtilities.IsNullOrEmpty<ColorStop2>(this.additionalStops)) {
            return 2;
        }

        return 2 + this.additionalStops.Count;
    }

    /// <summary>
    /// Returns a <see cref="String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        var resultString = StringBuilderPool.Allocate();

        resultString.Append(this.first.SerializeDefault());
        resultString.Append(", ");
        resultString.Append(this.second.SerializeDefault());

        if (!SequenceUtilities.IsNullOrEmpty<ColorStop2>(this.additionalStops)) {
            foreach (var e in this.additionalStops) {
                resultString.Append(", ");
                resultString.Append(e.SerializeDefault());
            }
        }

        return StringBuilderPool.ToStringAndRelease(resultString);
    }

    /// <summary>
    /// LinearGradient objects are equal if all their corresponding stops are equal.
    /// </summary>
    /// <param name="a">LinearGradient a.</param>
    /// <param name="b">LinearGradient b.</param>
    /// <returns>True if they are equal.</returns>
    public static bool AreEquivalent(ColorStopCollection a, ColorStopCollection b)
    {
        if (object.ReferenceEquals(a, b)) {
            return true;
        }

        if (a == null || b == null) {
            return false;
        }

        if (a.GetCount() != b.GetCount()) {
            return false;
        }

        if (a.first != b.first) {
            return false;
        }

        if (a.second != b.second) {
            return false;
        }

        // Equal counts mean both extra lists have the same length, so when they are non-empty b
        // can be indexed alongside a in the loop.
        if (SequenceUtilities.IsNullOrEmpty<ColorStop2>(a.additionalStops) && SequenceUtilities.IsNullOrEmpty<ColorStop2>(b.additionalStops)) {
            return true;
        }

        for (int i = 0; i < a.additionalStops.Count; i++) {
            var aitem0 = a.additionalStops[i];
            var bitem = b.additionalStops[i];
            if (aitem0 != bitem) {
                return false;
            }
        }

        return true;
    }

    public IEnumerator<ColorStop2> GetEnumerator()
    {
        return new Enumerator2(this);
    }

    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>Enumerate all the Color Stops of this Linear Gradient</summary>
    private sealed class Enumerator2
        : IEnumerator<ColorStop2>, IDisposable, IEnumerator
    {
        /// <summary>
        /// The enumerated collection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ColorStopCollection owner;

        /// <summary>
        /// Data member for <see cref="Current"/>
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ColorStop2 current;

        /// <summary>
        /// Data member for <see cref="MoveNext"/> method state.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int state;

        /// <summary>
        /// Initializes a new instance of the <see cref="Enumerator2"/> class.
        /// </summary>
        internal Enumerator2(ColorStopCollection paramseq)
        {
            this.owner = paramseq;
            // State -1 means not started, 0 and 1 mean first and second were returned, higher
            // values are the index of the current stop, and -2 means finished.
            this.state = -1;
            // Current holds a transparent stop instead of null whenever the enumerator is not on
            // an element.
            this.current = ColorStop2.FromColor(GalnoRas.Editor.HtmlCss.Css.DataTypes.ArgbColor.KnownColors.Transparent);
        }

        /// <summary>
        /// Advances to the next color-stop. </summary>
        public bool MoveNext()
        {
            switch (this.state) {
                case -2:
                    this.current = ColorStop2.FromColor(GalnoRas.Editor.HtmlCss.Css.DataTypes.ArgbColor.KnownColors.Transparent);
                    return false;
                case -1:
                    this.current = this.owner.GetFirst();
                    this.state = 0;
                    break;
                case 0:
                    this.current = this.owner.GetSecond();
                    this.state = 1;
                    break;
                default:
                    // State is the index last returned, so reaching count - 1 ends the walk. With
                    // three stops: -1 to 0, 0 to 1, 1 to 2, then 2 >= 2 stops.
                    if (this.state >= this.owner.GetCount() - 1) {
                        this.state = -2;
                        this.current = ColorStop2.FromColor(GalnoRas.Editor.HtmlCss.Css.DataTypes.ArgbColor.KnownColors.Transparent);
                        return false;
                    }
                    else {
                        this.state++;
                        // The owner is read live on each step with no change check, so stops added
                        // or removed mid-walk shift what is returned.
                        this.current = this.owner[this.state];
                    }

                    break;
            }

            return true;
        }

        /// <summary>
        /// Releases the enumerator. </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Resets the enumerator to its initial position. </summary>
        public void Reset()
        {
            // Also restarts an enumerator that had already finished in state -2.
            this.state = -1;
            this.current = ColorStop2.FromColor(GalnoRas.Editor.HtmlCss.Css.DataTypes.ArgbColor.KnownColors.Transparent);
        }

        /// <summary>
        /// Gets the current color-stop. </summary>
        public ColorStop2 Current {
            get {
                return this.current;
            }
        }

        /// <summary>
        /// Gets the current color-stop. </summary>
        object IEnumerator.Current {
            get {
                return this.Current;
            }
        }
    }
}
