namespace ZenbeMex.GZu
{
/// <summary>
/// Holds formatting values for the borders of a table or cell.
/// </summary>
internal sealed class BorderSet : xUq
{
    /// <summary>
    /// One slot per border type, indexed by the enum value cast to int; all eight start as the same
    /// shared default.
    /// </summary>
    private readonly kUq[] col = new kUq[]
        {
            kUq.v, kUq.v, kUq.v, kUq.v, kUq.v, kUq.v, kUq.v, kUq.v
        };

    /// <summary> Initializes a new instance of the <see cref="BorderSet" /> class. </summary>
    /// <param name="d"> The document. </param>
    /// <param name="v"> If set to <c>true</c>, the base initialization step is run. </param>
    internal BorderSet(hUZ d, bool v) : base(d)
    {
        if (v)
        {
            // Skipped by DeepCopy, which fills every slot itself right after construction.
            this.n();
        }
    }

    /// <summary>
    /// Indicates whether this instance and a specified object are equal.
    /// </summary>
    /// <param name="d">Another object to compare to.</param>
    /// <returns>
    /// true if <paramref name="d" /> and this instance are the same type and represent the same value; otherwise, false.
    /// </returns>
    public override bool Equals(object d)
    {
        if (d == (object)this)
        {
            return true;
        }

        // Type and base-state check comes first, so the cast below cannot fail.
        if (!this.t(d)) return false;
        BorderSet br = (BorderSet)d;
        // Equal only when all eight borders compare equal slot by slot.
        return xUq.V<kUq>(col, br.col);
    }

    /// <summary>
    /// Copies all borders from particular instance.
    /// </summary>
    protected override void xUqiFB()
    {
        // Only the border array is handled here; the base class drives the rest of the copy.
        this.M<kUq>(col);
    }

    /// <summary>
    /// Gets or sets the border by border type index.
    /// </summary>
    /// <param name="d">Index in borders array.</param>
    /// <returns>Corresponding border.</returns>
    internal kUq this[BorderType d]
    {
        get { return col[(int)d]; }
        set
        {
            // Called before the slot is written, so the base-class step runs ahead of every
            // change.
            this.m();
            col[(int)d] = value;
        }
    }

    /// <summary>
    /// Returns border width by the border type index.
    /// </summary>
    /// <param name="d">Index in borders array.</param>
    /// <returns>Corresponding border width.</returns>
    internal float GetBorderWidth(BorderType d)
    {
        // The result is narrowed to float, so precision beyond float is lost.
        return (float)Ru.C3(this[d].Q());
    }

    /// <summary>
    /// Gets the shared borders instance equal to the specified one.
    /// </summary>
    /// <param name="d">Specifies the borders. If null is specified then new borders will be created.</param>
    /// <returns>Returns the shared instance, registering the specified borders if none exists yet.</returns>
    internal static BorderSet GetShared(BorderSet d)
    {
        if (d == null)
        {
            // Paranoid.
            d = new BorderSet(null, true);
        }

        // Without an owner there is no shared table, so the instance is returned as is.
        if (d.p() == null)
        {
            return d;
        }

        if (d.xUqiFj())
        {
            return d;
        }

        // Looks up an equal instance by value; the first one registered becomes the shared copy,
        // and later equal ones resolve to it.
        BorderSet br = HE.d<BorderSet, BorderSet>(d.p().g, d);
        if (br == null)
        {
            br = d;
            d.p().g.Add(d, br);
        }

        return br;
    }

    /// <summary>
    /// Returns a deep-copy of the specified instance.
    /// </summary>
    /// <param name="d">The borders to copy.</param>
    /// <returns>A deep-copy of the specified instance.</returns>
    internal static BorderSet DeepCopy(BorderSet d)
    {
        // Passing false skips the base initialization step, since every slot is overwritten below.
        BorderSet br = new BorderSet(d.p(), false);
        br[BorderType.Bottom] = kUq.w(d[BorderType.Bottom]);
        br[BorderType.Left] = kUq.w(d[BorderType.Left]);
        br[BorderType.Right] = kUq.w(d[BorderType.Right]);
        br[BorderType.Top] = kUq.w(d[BorderType.Top]);
        br[BorderType.Horizontal] = kUq.w(d[BorderType.Horizontal]);
        br[BorderType.Vertical] = kUq.w(d[BorderType.Vertical]);
        br[BorderType.DiagonalDown] = kUq.w(d[BorderType.DiagonalDown]);
        br[BorderType.DiagonalUp] = kUq.w(d[BorderType.DiagonalUp]);

        return br;
    }
}
}
