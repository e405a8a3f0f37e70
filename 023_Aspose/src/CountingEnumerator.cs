internal sealed class CountingEnumerator<T> : ChunkEnumerator<T>
{
    /// <summary>
    /// Does not load a block here. The position-taking overload loads one after setting the
    /// position.
    /// </summary>
    public CountingEnumerator(BitSource2<T> source, bool flag) : base(source, flag)
    {
        this.Reset();
    }

    public CountingEnumerator(BitSource2<T> source, long position, bool flag) : this(source, flag)
    {
        this.SetPosition(position);
        this.LoadBlock();
    }

    /// <summary>
    /// Steps the position back by one. It reloads the block on the first step from the end, when
    /// it reaches zero or when it crosses a BitUtility.ffh boundary. Returns false once the
    /// position is zero or below.
    /// </summary>
    public override bool MoveNext()
    {
        if (this.GetPosition() <= 0L)
            return false;

        long position = this.GetPosition();
        this.SetPosition(position - 1L);

        if (position == BitUtility.b() || this.GetPosition() == 0L || this.GetPosition() / BitUtility.ffh != (this.GetPosition() + 1L) / BitUtility.ffh)
            this.LoadBlock();

        return true;
    }

    public override void Reset()
    {
        this.SetPosition(BitUtility.b());
        this.SetBlock(null);
    }
}
