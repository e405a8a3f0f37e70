/*
 * Runs stack operators over operands popped from GetTextStyles. DispatchOperand pops one value and
 * routes it by runtime type. ByteText is processed only when IsVertical and otherwise goes back on
 * the stack. Lists go to ProcessItems, command groups execute, streams go to ProcessImage, and any
 * other value is wrapped in a one-item list. ProcessStreamOperand reads a popped stream or
 * ByteText through a CipherReadStream before ProcessImage, while the three graphics-state methods
 * forward to the layer options.
 */
using System;
using System.Collections.Generic;

internal sealed class StackOperations4 : ElementBase2
{
    public StackOperations4()
    {
    }

    public void DispatchOperand()
    {
        // The pop consumes the operand, and only the non-vertical ByteText path puts it back.
        object tempObject = GetTextStyles().Pop();
        // An operand matching several of these types takes the first branch that matches, so
        // reordering the checks changes routing.
        if (tempObject is ByteText)
        {
            Dup((ByteText)tempObject);
            return;
        }

        if (tempObject is ObjectArrayList)
        {
            Dup((ObjectArrayList)tempObject);
            return;
        }

        if (tempObject is CommandGroup)
        {
            Dup((CommandGroup)tempObject);
            return;
        }

        if (tempObject is StreamWrapper)
        {
            Dup((StreamWrapper)tempObject);
            return;
        }

        // Any unmatched type, including numbers or names, reaches the object overload.
        Dup(tempObject);
    }

    public void ProcessStreamOperand()
    {
        object tempObject = GetTextStyles().Pop();
        var tempStream = tempObject as StreamWrapper;
        if (tempStream != null)
        {
            // The stream's source is read through the cipher stream with 55665 and 4, and the
            // wrapped stream is then processed as an image.
            var ifdStream = new StreamWrapper(
                    new CipherReadStream(tempStream.GetSource(), 55665, 4), false);
            GetLayers().ProcessImage(ifdStream);
            return;
        }

        var tempStreamContainer = tempObject as ByteText;
        if (tempStreamContainer != null)
        {
            // A ByteText is first read through a PdfLexer, then wrapped exactly like the stream
            // case.
            var ifdStream = new StreamWrapper(
                    new CipherReadStream(new PdfLexer(tempStreamContainer), 55665, 4), false);
            GetLayers().ProcessImage(ifdStream);
            return;
        }

        // Any other type throws, naming the type, and the popped operand is not restored.
        throw new NotImplementedException(StringTable.GetString(1522688263) + tempObject.GetType().Name);
    }

    public void SaveGraphicsState()
    {
        GetLayers().GetOptions().abiu();
    }

    public void RestoreGraphicsState()
    {
        GetLayers().GetOptions().abiv();
    }

    public void ApplyStrokeState()
    {
        GetLayers().GetOptions().abix();
    }

    /// <summary>
    /// Processes the specified text, or puts it back on the stack.
    /// </summary>
    /// <param name="streamContainer">The text.</param>
    private void Dup(ByteText streamContainer)
    {
        // A non-vertical text is pushed back unchanged, so it stays available to later operators.
        if (streamContainer.IsVertical)
        {
            GetLayers().ProcessDataSource(streamContainer);
            return;
        }

        GetTextStyles().Push(streamContainer);
    }

    /// <summary>
    /// Processes the items of the specified list.
    /// </summary>
    /// <param name="methodCallInfo">The list.</param>
    private void Dup(ObjectArrayList methodCallInfo)
    {
        GetLayers().ProcessItems(methodCallInfo, false);
    }

    /// <summary>
    /// Executes the specified command group.
    /// </summary>
    /// <param name="formattingContext">The command group.</param>
    private void Dup(CommandGroup formattingContext)
    {
        formattingContext.Execute();
    }
    /// <summary>
    /// Processes the specified stream.
    /// </summary>
    /// <param name="mutableStreamContainer">The stream.</param>
    private void Dup(StreamWrapper mutableStreamContainer)
    {
        GetLayers().ProcessImage(mutableStreamContainer);
    }
    /// <summary>
    /// Processes the specified object as a single item.
    /// </summary>
    /// <param name="dupObj">The object.</param>
    private void Dup(object dupObj)
    {
        GetLayers().ProcessItems(new List<object> { dupObj }, false);
    }
    /// <summary>
    /// Both fields must be assigned before WriteSequence, which ignores its argument and replays
    /// the sequence through the owner's layers.
    /// </summary>
    private sealed class ScalarSequenceWriter
    {
        public StackOperations4 owner;
        public ObjectArrayList sequence;
        public ScalarSequenceWriter()
        {
        }

        internal void WriteSequence(double value)
        {
            owner.GetLayers().ProcessItems(sequence, false);
        }
    }

    private sealed class ScalarValueWriter
    {
        public MarkedStack valueStack;
        public ImageDataLoader outputSink;
        public ObjectArrayList sequence;
        public ScalarValueWriter()
        {
        }

        internal void PushAndWrite(double value)
        {
            // The value is pushed before the sequence runs, so the sequence can read it from the
            // stack.
            valueStack.Push(value);
            outputSink.ProcessItems(sequence, false);
        }
    }

    private sealed class SequenceFlusher
    {
        public StackOperations4 owner;
        public ObjectArrayList sequence;
        public SequenceFlusher()
        {
        }

        internal void FlushSequence()
        {
            owner.GetLayers().ProcessItems(sequence, false);
        }
    }
}
