/// <summary>
/// Walks a sequence position by position, starting before the first element, and calls jyl whenever
/// the position reaches 0 or crosses into a new block of epi positions.
/// </summary>
internal sealed class BlockEnumerator<T> : EnumeratorBase<T>
{
    public BlockEnumerator(ISequence<T> sequence, bool flag)
        : base(sequence, flag)
    {
        this.Reset();
    }

    public BlockEnumerator(ISequence<T> sequence, long position, bool flag)
        : this(sequence, flag)
    {
        // jyl is called here because MoveNext calls it only on a block boundary, which the first
        // step from position - 1 may not cross.
        this.jyh(position - 1);
        this.jyl();
    }

    public override bool MoveNext()
    {
        if (this.jyg() >= this.jyc.epr() - 1)
        {
            return false;
        }

        var index = this.jyg();
        this.jyh(index + 1);
        // With epi 4, moving from 3 to 4 gives 4/4 = 1 against 3/4 = 0, so jyl runs; moving from 4
        // to 5 does not.
        if (this.jyg() == 0 || (this.jyg() / this.jyc.epi) != ((this.jyg() - 1) / this.jyc.epi))
        {
            this.jyl();
        }

        return true;
    }

    public override void Reset()
    {
        this.jyh(-1);
        this.jyk(null);
    }
}
