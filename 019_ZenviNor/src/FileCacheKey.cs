/// <summary>
/// A key identifying a cached file.
/// </summary>
internal class FileCacheKey : ShallowCloneable
{
    /// <summary>
    /// The source document.
    /// </summary>
    private readonly EmfDocument source;

    /// <summary>
    /// The bounds.
    /// </summary>
    private EmfRecordType bounds;

    /// <summary>
    /// The revision.
    /// </summary>
    private int revision;

    /// <summary>
    /// The timestamp.
    /// </summary>
    private long timestamp;

    /// <summary>
    /// Initializes a new instance of the <see cref="FileCacheKey"/> class.
    /// </summary>
    /// <param name="a">The a<see cref="FileCacheKey"/>.</param>
    internal FileCacheKey(FileCacheKey a)
    {
        // The source reference is shared with the original, not copied, so both keys point to one
        // document.
        this.source = a.source;
        this.SetRevision(a.GetRevision());
        this.SetBounds(a.GetBounds());
        this.SetTimestamp(a.timestamp);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileCacheKey"/> class.
    /// </summary>
    /// <param name="a">The a<see cref="EmfDocument"/>.</param>
    public FileCacheKey(EmfDocument a) => this.source = a;

    /// <summary>
    /// Gets the source.
    /// </summary>
    /// <returns>The <see cref="EmfDocument"/>.</returns>
    public EmfDocument GetSource() => this.source;

    /// <summary>
    /// Gets the bounds.
    /// </summary>
    /// <returns>The <see cref="EmfRecordType"/>.</returns>
    public EmfRecordType GetBounds() => this.bounds;

    /// <summary>
    /// Sets the bounds.
    /// </summary>
    /// <param name="a">The a<see cref="EmfRecordType"/>.</param>
    public void SetBounds(EmfRecordType a) => this.bounds = a;

    /// <summary>
    /// Gets the revision.
    /// </summary>
    /// <returns>The <see cref="int"/>.</returns>
    public int GetRevision() => this.revision;

    /// <summary>
    /// Sets the revision.
    /// </summary>
    /// <param name="a">The a<see cref="int"/>.</param>
    public void SetRevision(int a) => this.revision = a;

    /// <summary>
    /// Gets the timestamp.
    /// </summary>
    /// <returns>The <see cref="long"/>.</returns>
    public long GetTimestamp() => this.timestamp;

    /// <summary>
    /// Sets the timestamp.
    /// </summary>
    /// <param name="a">The a<see cref="long"/>.</param>
    public void SetTimestamp(long a) => this.timestamp = a;

    /// <summary>
    /// The ToString.
    /// </summary>
    /// <returns>The <see cref="string"/>.</returns>
    public override string ToString() => string.Format(ResourceStrings2.GetString(-923736859), this.bounds, this.revision, this.timestamp);

    /// <summary>
    /// Compares the values of two keys.
    /// </summary>
    /// <param name="a">The a<see cref="FileCacheKey"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    protected bool IsSameAs(FileCacheKey a) => this.bounds == a.bounds && this.revision == a.revision && this.timestamp == a.timestamp;

    /// <summary>
    /// The Equals.
    /// </summary>
    /// <param name="a">The a<see cref="object"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    public override bool Equals(object a)
    {
        // A null argument is never equal, which keeps the type check below from being reached with
        // null.
        if (a is null)
        {
            return false;
        }

        if (this == a)
        {
            return true;
        }

        // An exact type match is required, so an instance of a derived key never equals a base key
        // even when its fields match.
        if (a.GetType() != this.GetType())
        {
            return false;
        }

        // The source document is not part of equality, so keys from different documents with equal
        // fields compare as equal.
        return this.IsSameAs((FileCacheKey)a);
    }

    /// <summary>
    /// The GetHashCode.
    /// </summary>
    /// <returns>The <see cref="int"/>.</returns>
    public override int GetHashCode() => ((int)this.bounds * 397) ^ this.revision;
}
