/// <summary>
/// Decodes binary decisions from a byte buffer. It keeps an interval range that renormalization
/// holds at or above 0x8000, and a code register whose bits from 16 up are compared against the
/// current node's start offset.
/// </summary>
internal sealed class RangeDecoder
{
    private static readonly LinkedNode3[] _qeInitialState;

    private uint range;

    private uint code;

    private uint ct;

    private uint position;

    private LinkedNode3 _currentState;

    private uint _end;

    private byte[] buffer;

    private LinkedNode3[] _decisionState;

    private int _currentDecisionIndex;

    /// <summary>
    /// Gets the interval range.
    /// </summary>
    /// <returns>The range.</returns>
    public uint GetRange()
    {
        return this.range;
    }

    /// <summary>
    /// Sets the interval range.
    /// </summary>
    /// <param name="value">The range.</param>
    public void SetRange(uint value)
    {
        this.range = value;
    }

    /// <summary>
    /// Gets the code register.
    /// </summary>
    /// <returns>The code register.</returns>
    public uint GetCode()
    {
        return this.code;
    }

    /// <summary>
    /// Sets the code register.
    /// </summary>
    /// <param name="value">The code register.</param>
    public void SetCode(uint value)
    {
        this.code = value;
    }

    /// <summary>
    /// Gets the bit counter.
    /// </summary>
    /// <returns>The bit counter.</returns>
    public uint GetBitCount()
    {
        return this.ct;
    }

    /// <summary>
    /// Sets the bit counter.
    /// </summary>
    /// <param name="value">The bit counter.</param>
    public void SetBitCount(uint value)
    {
        this.ct = value;
    }

    /// <summary>
    /// Gets the input position.
    /// </summary>
    /// <returns>The input position.</returns>
    public uint GetInputPos()
    {
        return this.position;
    }

    /// <summary>
    /// Sets the input position.
    /// </summary>
    /// <param name="value">The input position.</param>
    public void SetInputPos(uint value)
    {
        this.position = value;
    }

    /// <summary>
    /// Gets the current node.
    /// </summary>
    /// <returns>The current node.</returns>
    public LinkedNode3 GetCurrentNode()
    {
        return this._currentState;
    }

    /// <summary>
    /// Sets the current node.
    /// </summary>
    /// <param name="value">The current node.</param>
    public void SetCurrentNode(LinkedNode3 value)
    {
        this._currentState = value;
    }

    /// <summary>
    /// Gets the end of the input.
    /// </summary>
    /// <returns>The end of the input.</returns>
    public uint GetInputEnd()
    {
        return this._end;
    }

    /// <summary>
    /// Sets the end of the input.
    /// </summary>
    /// <param name="value">The end of the input.</param>
    public void SetInputEnd(uint value)
    {
        this._end = value;
    }

    /// <summary>
    /// Gets the input buffer.
    /// </summary>
    /// <returns>The input buffer.</returns>
    public byte[] GetInput()
    {
        return this.buffer;
    }

    /// <summary>
    /// Sets the input buffer.
    /// </summary>
    /// <param name="value">The input buffer.</param>
    public void SetInput(byte[] value)
    {
        this.buffer = value;
    }

    /// <summary>
    /// Gets the node table.
    /// </summary>
    /// <returns>The node table.</returns>
    public LinkedNode3[] GetNodes()
    {
        return this._decisionState;
    }

    /// <summary>
    /// Sets the node table.
    /// </summary>
    /// <param name="value">The node table.</param>
    public void SetNodes(LinkedNode3[] value)
    {
        this._decisionState = value;
    }

    /// <summary>
    /// Gets the index of the current node.
    /// </summary>
    /// <returns>The index of the current node.</returns>
    public int GetNodeIndex()
    {
        return this._currentDecisionIndex;
    }

    /// <summary>
    /// Sets the index of the current node.
    /// </summary>
    /// <param name="value">The index of the current node.</param>
    public void SetNodeIndex(int value)
    {
        this._currentDecisionIndex = value;
    }

    /// <summary>
    /// Decodes a single decision.
    /// </summary>
    /// <returns>The d value.</returns>
    public int DecodeSymbol()
    {
        // The interval shrinks by the current node's start offset. When the top part of code falls
        // below that offset, the decision comes from the lower sub-interval.
        this.range -= this._currentState.GetStartOffset();
        int d;
        if ((this.code >> 16) < this._currentState.GetStartOffset())
        {
            d = this.lpsExchange();
            this.renormalizeDecoder();
        }
        else
        {
            // Subtracts the offset in the same bit position that was compared above, so code stays
            // relative to the upper sub-interval.
            this.code -= this._currentState.GetStartOffset() << 16;
            // Once range has dropped below 0x8000, the node moves and renormalization follows.
            // Otherwise the end-offset bit is returned and the node is left unchanged.
            if ((this.range & 0x8000) == 0)
            {
                d = this.mpsExchange();
                this.renormalizeDecoder();
            }
            else
            {
                d = (int)this._currentState.GetEndOffset();
            }
        }

        return d;
    }

    /// <summary>
    /// Initializes the decoder with the code stream.
    /// </summary>
    /// <param name="buf">The buffer data.</param>
    /// <param name="offset">The offset from the begining of the code stream buffer.</param>
    /// <param name="count">The maximum amount of bytes to be decoded.</param>
    /// <returns>Always <c>true</c>.</returns>
    public bool Init(byte[] buf, uint offset, uint count)
    {
        // SetNodes must be called before Init, because entry 0 of the node table is read here.
        this._currentState = this._decisionState[0];
        this._currentDecisionIndex = 0;
        this.SetInput(buf);
        // The end is exclusive. With offset 10 and count 4 it is 14, so bytes 10 to 13 are read.
        this._end = count + offset;
        this.position = offset;
        if (count == 0)
        {
            // Empty input is treated as if its first byte were 0xff. byteIn then also pads, since
            // position already equals the end.
            this.code = 0xff0000;
        }
        else
        {
            this.code = (uint)this.GetInput()[this.position] << 16;
        }

        // After the first byteIn, code is shifted by 7 and ct drops by 7. A normal byte leaves ct
        // at 8 - 7 = 1; a marker after 0xff leaves it at 8 - 7 = 1; a stuffed byte leaves it at 7
        // - 7 = 0.
        this.byteIn();
        this.code <<= 7;
        this.ct = this.ct - 7;
        this.range = 0x8000;
        return true;
    }

    /// <summary>
    /// Resets the node table to the first initial node.
    /// </summary>
    public void InitNodes()
    {
        // Only entries 0 to 18 are reset, so the table must hold at least 19 nodes. Any entries
        // beyond that are kept as they are.
        for (int i = 0; i < 19; i++)
        {
            this._decisionState[i] = _qeInitialState[0];
        }
    }

    /// <summary>
    /// Copies an initial node into the node table.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="qeId">The qe identifier.</param>
    /// <param name="mpsBit">The MPS bit value.</param>
    public void CopyNodes(uint context, uint qeId, int mpsBit)
    {
        // The initial node index is qeId plus 2 per MPS bit. For example, qeId 3 with mpsBit 1
        // gives entry 5.
        this._decisionState[context] = _qeInitialState[qeId + (2 * mpsBit)];
    }

    private static void switchWithLps(ref LinkedNode3 state, uint nlps, uint switchInd, LinkedNode3 oldNlps, LinkedNode3 oldSwitchInd)
    {
        state.SetEndOffset(switchInd);
        state.SetStartOffset(nlps);
        state.SetNext(oldSwitchInd);
        state.SetPrev(oldNlps);
    }

    private void byteIn()
    {
        // At the end of the input, 1 bits (0xff00) are fed and position does not move, so later
        // calls keep padding the same way.
        if (this.position != this._end)
        {
            uint l;
            // On the last byte there is nothing to look ahead at, so the lookahead counts as 0xff.
            // Together with a final 0xff, this is taken as a marker.
            if (this.position + 1 != this._end)
            {
                l = this.GetInput()[this.position + 1];
            }
            else
            {
                l = 0xff;
            }

            // When 0xff is followed by a byte above 0x8f, it is a marker: position stays on it and
            // 1 bits are fed. Otherwise the byte after 0xff carries only 7 bits, hence the shift
            // by 9 and ct of 7.
            if (this.GetInput()[this.position] == 0xff)
            {
                if (l > 0x8f)
                {
                    this.code += 0xff00;
                    this.ct = 8;
                }
                else
                {
                    this.position++;

                    this.code += l << 9;
                    this.ct = 7;
                }
            }
            else
            {
                // An ordinary byte moves on and adds the next byte into bits 8 to 15 with a full
                // 8-bit count.
                this.position++;

                this.code += l << 8;
                this.ct = 8;
            }
        }
        else
        {
            this.code += 0xff00;
            this.ct = 8;
        }
    }

    /// <summary>
    /// Replaces every occurrence of a node in the node table.
    /// </summary>
    /// <param name="state">The state.</param>
    /// <param name="hdi">The hdi.</param>
    private void exchangeDataHL(LinkedNode3 state, LinkedNode3 hdi)
    {
        for (int i = 0; i < this._decisionState.Length; i++)
        {
            if (this._decisionState[i].Equals(state))
            {
                this._decisionState[i] = hdi;
            }
        }
    }

    private int lpsExchange()
    {
        int d;
        // Both branches set range to the start offset. When the remaining range was smaller than
        // that offset, the sub-intervals swap roles: the end-offset bit is returned and the node
        // moves to prev. Otherwise the opposite bit is returned and the node moves to next.
        if (this.range < this._currentState.GetStartOffset())
        {
            this.range = this._currentState.GetStartOffset();
            d = (int)this._currentState.GetEndOffset();
            this._currentState = this._currentState.GetPrev();
            // The new node is written back under _currentDecisionIndex, so SetCurrentNode and
            // SetNodeIndex must refer to the same context before DecodeSymbol is called.
            this._decisionState[this._currentDecisionIndex] = this._currentState;
        }
        else
        {
            this.range = this._currentState.GetStartOffset();
            d = 1 - (int)this._currentState.GetEndOffset();
            this._currentState = this._currentState.GetNext();
            this._decisionState[this._currentDecisionIndex] = this._currentState;
        }

        return d;
    }

    /// <summary>
    /// This mirrors lpsExchange. A range below the start offset yields the opposite bit and moves
    /// to next; otherwise it yields the end-offset bit and moves to prev.
    /// </summary>
    private int mpsExchange()
    {
        int d;
        if (this.range < this._currentState.GetStartOffset())
        {
            d = 1 - (int)this._currentState.GetEndOffset();
            this._currentState = this._currentState.GetNext();
            this._decisionState[this._currentDecisionIndex] = this._currentState;
        }
        else
        {
            d = (int)this._currentState.GetEndOffset();
            this._currentState = this._currentState.GetPrev();
            this._decisionState[this._currentDecisionIndex] = this._currentState;
        }

        return d;
    }

    /// <summary>
    /// Doubles range and code at least once, pulling in a byte whenever ct reaches 0, until range
    /// is at least 0x8000. For example, 0x2000 takes two shifts to reach 0x8000.
    /// </summary>
    private void renormalizeDecoder()
    {
        do
        {
            if (this.ct == 0)
            {
                this.byteIn();
            }

            this.range <<= 1;

            this.code <<= 1;

            // ct is unsigned and counts the bits left to shift in. The zero check above must run
            // before this decrement, or ct would wrap around.
            this.ct--;
        }
        while (this.range < 0x8000);
    }
}
