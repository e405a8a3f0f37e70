internal sealed partial class CharStringParser
{
    /// <summary>
    /// Supplies the MarkedStack that CallOtherSubroutine fills and ProcessPop drains; Parse trims
    /// that stack back to the height it had on entry.
    /// </summary>
    private readonly LoadContext2 context;
    private int currentX;
    private int currentY;
    private System.IO.Stream stream;
    /// <summary>
    /// Output list shared by every nesting level: numbers go in as ints, operators as KeyHolder
    /// items or plain strings, and nested subroutine reads append to this same list object.
    /// </summary>
    private System.Collections.Generic.List<object> operands;
    /// <summary>
    /// Current subroutine nesting level, raised and lowered by CallSubroutine and capped by
    /// MaxSubroutineDepth.
    /// </summary>
    private int depth;
    /// <summary>
    /// Holds the caller's stream and depth for each active subroutine call; CallSubroutine pushes
    /// and pops one entry per call.
    /// </summary>
    private System.Collections.Generic.Stack<ReadContext> contexts;
    private const int MaxSubroutineDepth = 10;
    /// <summary>
    /// Filled by ProcessHsbw or ProcessSbw. Parse hands sideBearingX and advanceWidthX on to the
    /// result.
    /// </summary>
    private int sideBearingX;
    private int sideBearingY;
    private int advanceWidthX;
    private int advanceWidthY;
    private readonly PropertyDictionary properties;
    private readonly ObjectArrayList subroutines;
    private readonly ObjectArrayList otherSubroutines;
    private readonly int flags;
    private readonly int lenIV;
    private static int instanceCount;

    private MarkedStack GetCacheStack()
    {
        return this.context.GetCache();
    }

    private System.Collections.Generic.List<object> GetResult()
    {
        return this.result;
    }

    /// <summary>
    /// Replaces the contents of the shared result list, not the list itself, so a list returned
    /// earlier by ReadOperations changes on the next call. A null value leaves the list empty.
    /// </summary>
    private void SetResult(System.Collections.Generic.List<object> value)
    {
        this.result.Clear();
        if (value != null)
        {
            this.result.AddRange((System.Collections.Generic.IEnumerable<object>)value);
        }
    }

    private readonly System.Collections.Generic.List<object> result;

    public GlyphRunBounds Parse(ByteText data, string name)
    {
        // Records the cache height so that values pushed by other-subroutine calls, and not taken
        // back by pops, can be removed after reading.
        MarkedStack cache = this.GetCacheStack();
        int initialCount = cache.Count;
        this.contexts = new System.Collections.Generic.Stack<ReadContext>();
        this.depth = 0;
        // Each parse starts with a fresh operand list, depth and context stack. The list is seeded
        // with one fixed label item ahead of the decoded operations.
        this.operands = new System.Collections.Generic.List<object>()
        {
            (object)new TextLabel2(StringTable.GetString(1522693690))
        };
        // Glyph bytes are read through a CipherReadStream with seed 4330 and lenIV. CallSubroutine
        // uses the same pair for subroutine bytes.
        this.stream = new CipherReadStream(data, 4330, this.lenIV);
        int index;
        System.Collections.Generic.List<object> operations = this.ReadOperations();
        // Only the surplus is popped, and nothing is restored if the cache shrank. For example, a
        // cache that starts at 2 entries and ends at 5 gets three Pops.
        if (initialCount < cache.Count)
        {
            {
                int excess = cache.Count - initialCount;
                index = 0;
                for (; index < excess; index++)
                {
                    cache.Pop();
                }
            }
        }

        return new OffsetText(BuildOperationList(operations), this.sideBearingX, this.advanceWidthX, name);
    }

    /// <summary>
    /// Decodes bytes until the current stream ends, handling operators and pushing numbers into
    /// operands. CallSubroutine calls it recursively to read a subroutine stream into the same
    /// list.
    /// </summary>
    internal System.Collections.Generic.List<object> ReadOperations()
    {
        this.currentX = this.currentY = 0;
        {
            bool finished = false;
            do
            {
                // ReadByte returns -1 at end of stream, and that is the only way the loop stops. A
                // subroutine read therefore ends when its bytes run out.
                int code = this.stream.ReadByte();
                if (code < 0)
                {
                    finished = true;
                }
                else
                {
                    // Bytes 0 to 31 are operators and 12 is an escape whose next byte picks a
                    // second operator table. Bytes of 32 or more fall through to number decoding.
                    if (code >= 0 && code <= 31)
                    {
                        if (code != 12)
                        {
                            switch (code)
                            {
                            // In a do-while, continue jumps to the while test, so finished is
                            // checked again before the next byte is read.
                            case 14:
                                this.AddOperator(StringTable.GetString(1522693782));
                                continue;
                            case 13:
                                this.ProcessHsbw();
                                continue;
                            case 9:
                                this.AddOperator(StringTable.GetString(1522693764));
                                continue;
                            case 6:
                                this.AddOperator(StringTable.GetString(1523041978));
                                continue;
                            case 22:
                                this.AddOperator(StringTable.GetString(1523041950));
                                continue;
                            case 31:
                                this.AddOperator(StringTable.GetString(1523040562));
                                continue;
                            case 5:
                                this.AddOperator(StringTable.GetString(1522692471));
                                continue;
                            case 21:
                                this.AddOperator(StringTable.GetString(1522692452));
                                continue;
                            case 8:
                                this.AddOperator(StringTable.GetString(1523040626));
                                continue;
                            case 30:
                                this.AddOperator(StringTable.GetString(1523040594));
                                continue;
                            case 7:
                                this.AddOperator(StringTable.GetString(1523042018));
                                continue;
                            case 4:
                                this.AddOperator(StringTable.GetString(1523042044));
                                continue;
                            case 10:
                                this.CallSubroutine();
                                continue;
                            // Codes 1 and 3 emit nothing and discard two operands. Codes not
                            // listed are ignored and leave the operand list untouched.
                            case 1:
                                this.DropOperands(2);
                                continue;
                            case 3:
                                this.DropOperands(2);
                                continue;
                            default:
                                continue;
                            }
                        }

                        // After the escape, second bytes 0, 1 and 2 discard 0, 6 and 6 operands.
                        // Unlisted second bytes are skipped.
                        switch (this.stream.ReadByte())
                        {
                        case 6:
                            this.ProcessAccentedCharacter();
                            continue;
                        case 7:
                            this.ProcessSbw();
                            continue;
                        case 0:
                            this.DropOperands(0);
                            continue;
                        case 2:
                            this.DropOperands(6);
                            continue;
                        case 1:
                            this.DropOperands(6);
                            continue;
                        case 33:
                            this.ProcessSetCurrentPoint();
                            continue;
                        case 16:
                            this.CallOtherSubroutine();
                            continue;
                        case 17:
                            this.ProcessPop();
                            continue;
                        case 12:
                            this.ProcessDivision();
                            continue;
                        default:
                            continue;
                        }
                    }

                    // A byte of 32 or more starts a number; DecodeNumber may read up to four more
                    // bytes.
                    int number = this.DecodeNumber(code);
                    this.PushNumber(number);
                }
            }
            while (!finished);
            // Returns the shared result field filled from operands. A later call, including one
            // made for a nested subroutine, overwrites it.
            this.SetResult(this.operands);
            return this.GetResult();
        }
    }

    /// <summary>
    /// Ensures the list ends with the code-9 operator text and then the code-14 operator text, and
    /// appends one closing item. Every item that is not already a DataNode is then parsed by
    /// SExpressionParser from its ToString text, which is also what the comparisons use.
    /// </summary>
    private static ObjectArrayList BuildOperationList(System.Collections.Generic.List<object> operations)
    {
        int count = operations.Count;
        // Lists with fewer than two items skip these checks and only get the closing item.
        if (count >= 2)
        {
            // If the last item is already the code-14 operator, only a missing code-9 operator is
            // appended, and it lands after it. Otherwise, for [..., 5, 7, x] with neither
            // operator, code-9 and then code-14 are appended.
            if (operations[count - 1].ToString() == StringTable.GetString(1522693782))
            {
                if (operations[count - 2].ToString() != StringTable.GetString(1522693764))
                {
                    operations.Add((object)StringTable.GetString(1522693764));
                }
            }
            else
            {
                if (operations[count - 2].ToString() != StringTable.GetString(1522693764))
                {
                    operations.Add((object)StringTable.GetString(1522693764));
                }

                operations.Add((object)StringTable.GetString(1522693782));
            }
        }

        operations.Add((object)StringTable.GetString(1522692437));
        for (int i = 0; i < operations.Count; i++)
        {
            object item = operations[i];
            operations[i] = item is DataNode ? item : SExpressionParser.ParseObject(item.ToString());
        }

        return new ObjectArrayList((System.Collections.Generic.IEnumerable<object>)operations)
        {
            IsVertical = true
        };
    }

    /// <summary>
    /// A byte from 32 to 246 encodes code minus 139, which covers -107 to 107; 139 gives 0.
    /// </summary>
    private int DecodeNumber(int code)
    {
        int value;
        if (code >= 32 && code <= 246)
        {
            value = code - 139;
        }
        else
        {
            // 247 to 250 take one more byte for 108 to 1131. For example, 247 followed by 0 gives
            // 108, and 250 followed by 255 gives 3*256+255+108 = 1131.
            if (code >= 247 && code <= 250)
            {
                int next = this.stream.ReadByte();
                value = (code - 247) * 256 + next + 108;
            }
            else
            {
                // 251 to 254 mirror the previous case and give -108 to -1131.
                if (code >= 251 && code <= 254)
                {
                    int next = this.stream.ReadByte();
                    value = -((code - 251) * 256) - next - 108;
                }
                else
                {
                    // Only 255 reaches here. The next four bytes form a big-endian 32-bit value,
                    // so 0,0,1,0 gives 256, and a first byte of 128 or more gives a negative int.
                    value = (this.stream.ReadByte() << 24) + (this.stream.ReadByte() << 16) + (this.stream.ReadByte() << 8) + this.stream.ReadByte();
                }
            }
        }

        return value;
    }

    private void AddOperator(string name)
    {
        this.operands.Add((object)new KeyHolder(name, true, false));
    }

    private void PushNumber(int value)
    {
        this.operands.Add((object)value);
    }

    /// <summary>
    /// Removes items from the end. Asking for more items than the list holds throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private void DropOperands(int count)
    {
        for (int i = 0; i < count; i++)
        {
            this.operands.RemoveAt(this.operands.Count - 1);
        }
    }

    /// <summary>
    /// Takes the last operand and converts it with Convert.ToInt32, so that operand must be
    /// numeric. An empty list throws ArgumentOutOfRangeException.
    /// </summary>
    private int PopNumber()
    {
        System.Collections.Generic.List<object> list = this.operands;
        object value = list[list.Count - 1];
        list.RemoveAt(list.Count - 1);
        return System.Convert.ToInt32(value);
    }

    /// <summary>
    /// The side bearing is pushed before the width, so the width is popped first. Both y parts
    /// become 0, and then the start move is emitted.
    /// </summary>
    private void ProcessHsbw()
    {
        this.advanceWidthY = 0;
        this.advanceWidthX = this.PopNumber();
        this.sideBearingY = 0;
        this.sideBearingX = this.PopNumber();
        this.AddStartMove();
    }

    /// <summary>
    /// Pops in reverse push order: advance y, advance x, side bearing y, side bearing x.
    /// </summary>
    private void ProcessSbw()
    {
        this.advanceWidthY = this.PopNumber();
        this.advanceWidthX = this.PopNumber();
        this.sideBearingY = this.PopNumber();
        this.sideBearingX = this.PopNumber();
        this.AddStartMove();
    }

    /// <summary>
    /// Integer division truncates toward zero, so 7 and 2 give 3 and -7 and 2 give -3. Zero divided
    /// by zero gives 0; any other value divided by zero throws.
    /// </summary>
    private void ProcessDivision()
    {
        int divisor = this.PopNumber();
        int dividend = this.PopNumber();
        if (divisor == 0)
        {
            if (dividend == 0d)
            {
                this.PushNumber(0);
            }
            else
            {
                throw new System.Exception(StringTable.GetString(1522692423));
            }
        }
        else
        {
            int quotient = dividend / divisor;
            this.PushNumber(quotient);
        }
    }

    /// <summary>
    /// Emits the x side bearing, a 0 and a fixed operator string as three separate operand items.
    /// sideBearingY is not included.
    /// </summary>
    private void AddStartMove()
    {
        this.operands.Add((object)this.sideBearingX);
        this.operands.Add((object)0);
        this.operands.Add((object)StringTable.GetString(1522692415));
    }

    /// <summary>
    /// Pops y, then x. It only updates currentX and currentY and emits nothing.
    /// </summary>
    private void ProcessSetCurrentPoint()
    {
        this.currentY = this.PopNumber();
        this.currentX = this.PopNumber();
    }

    /// <summary>
    /// The index is popped before the depth check. When depth is already 10, another call throws
    /// InvalidOperationException.
    /// </summary>
    private void CallSubroutine()
    {
        int index = this.PopNumber();
        if (this.depth >= MaxSubroutineDepth)
        {
            throw new System.InvalidOperationException();
        }

        ByteText subroutine = (ByteText)this.subroutines[index];
        // Saves the caller's stream and depth. Operands are shared, so the subroutine's output is
        // appended in place.
        this.contexts.Push(new ReadContext(this.operands, this.stream, this.depth));
        this.stream = new CipherReadStream((System.IO.Stream)new PositionOffsetStream(subroutine), 4330, this.lenIV);
        this.depth++;
        // The nested read stops at the end of the subroutine's data. The caller's stream is then
        // restored, so decoding continues after the call byte.
        this.ReadOperations();
        ReadContext saved = this.contexts.Pop();
        this.stream = saved.GetStream();
        this.depth--;
    }

    /// <summary>
    /// Pops the other-subroutine number, then the argument count, then up to that many arguments
    /// onto the cache stack, where ProcessPop later reads them back.
    /// </summary>
    private void CallOtherSubroutine()
    {
        int number = this.PopNumber();
        int argumentCount = this.PopNumber();
        object handler = this.otherSubroutines[number];
        try
        {
            // Arguments are popped from the end, so the top operand is pushed first and the
            // deepest one ends up on top of the cache. Any failure while popping or pushing stops
            // the loop silently and keeps what was already pushed.
            for (int i = 0; i < argumentCount; i++)
            {
                int argument = this.PopNumber();
                this.GetCacheStack().Push((object)argument);
            }
        }
        catch (System.Exception)
        {
        }

        // A stored handler is copied into a new ObjectArrayList with IsVertical false and run
        // through the owner's dccx. A null entry skips this step.
        if (handler != null)
        {
            ObjectArrayList list = new ObjectArrayList(handler as ObjectArrayList)
            {
                IsVertical = false
            };
            this.context.GetOwner().dccx((System.Collections.Generic.IEnumerable<object>)list, false);
        }
    }

    /// <summary>
    /// Moves one value from the cache stack, taken via bqtx, back onto the operand list.
    /// </summary>
    private void ProcessPop()
    {
        int value = this.GetCacheStack().bqtx();
        this.operands.Add((object)value);
    }
}
