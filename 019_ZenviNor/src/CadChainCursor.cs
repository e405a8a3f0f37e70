/// <summary>
/// Walks a chain of ints held by a ValueSource2, starting at one element, where -1 marks the end.
/// It first follows WriteValue links forward. If the forward walk comes back to the start, the
/// chain is a closed loop and the walk ends. If it reaches -1 instead, the walk turns and follows
/// ReadValue links from ReadValue(start) until that also gives -1.
/// </summary>
struct CadChainCursor
{
    ValueSource2 source;
    int start, current;
    bool forward;

    public static CadChainCursor CreateFromIndex(ValueSource2 tree, int v)
    {
        CadChainCursor iterator;
        iterator = new CadChainCursor();
        iterator.source = tree;
        // CreateFromIndex passes v through ShiftValue to get the start element, while
        // CreateFromValue uses n as the start directly.
        iterator.start = tree.ShiftValue(v);
        iterator.current = iterator.start;
        iterator.forward = true;
        return iterator;
    }

    public static CadChainCursor CreateFromValue(ValueSource2 tree, int n)
    {
        CadChainCursor iterator;
        iterator = new CadChainCursor();
        iterator.source = tree;
        iterator.start = n;
        iterator.current = iterator.start;
        iterator.forward = true;
        return iterator;
    }
    
    public int GetCurrent()
    {
        return this.current;
    }
    
    public bool IsAtEnd()
    {
        return this.current == -1;
    }
    
    public void Advance()
    {
        if (this.forward)
        {
            this.current = this.source.WriteValue(this.current);
            if (this.current == -1)
            {
                this.current = this.source.ReadValue(this.start);
                this.forward = false;
            }
            else if (this.current == this.start)
            {
                this.current = -1;
            }
        }
        else
        {
            this.current = this.source.ReadValue(this.current);
        }
    }
}
