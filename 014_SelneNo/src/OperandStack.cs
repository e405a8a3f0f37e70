/**
 * Operation stack for Arithmetic.
 */
sealed class OperandStack
{
    /**
	 * Top pointer on double stack.
	 */
    private int doubleTop;

    /**
	 * Top pointer on int stack.
	 */
    private int intTop;

    /**
	 * Double stack.
	 */
    private double[] doubleStack;

    /**
	 * Int stack.
	 */
    private int[] intStack;

    /**
	 * Ref stack.
	 */
    private string[] refStack;

    /**
	 * Top pointer on Ref stack.
	 */
    private int refTop;

    /**
	 * Dual Stack.
	 */
    private MessageType[] dualStack;

    /**
	 * Pointer to Dual stack
	 */
    private int dualTop;

    /**
	 * An array containing indexes in element number in {@link #dualStack}.
	 */
    private byte[] dualIndex;

    /**
	 * Initializes a new instance of the operation stack.
	 */
    public OperandStack()
    {
        this.refStack = new string[10];
        this.doubleStack = new double[100];
        this.intStack = new int[100];
        this.dualStack = new MessageType[100];
        this.dualIndex = new byte[100];
        this.Reset();
    }

    /// <summary>
    /// Returns the number of the Dual stack SIZE.
    /// </summary>
    /// <returns></returns>
    public int GetDepth()
    {
        // dualTop is -1 when the stack is empty, so the depth counts every pushed value of either
        // kind.
        return this.dualTop + 1;
    }

    /// <summary>
    /// Clears the stack.
    /// </summary>
    public void Reset()
    {
        this.doubleTop = -1; // Double Stack pointer
        this.intTop = -1; // Integer Stack pointer
        this.refTop = -1;

        this.dualTop = -1;
    }

    /// <summary>
    /// push Double-value in Operation stack.
    /// </summary>
    /// <param name="x">Value</param>
    public void PushDouble(double x)
    {
        // Grows before the pointers move. Example: 100 doubles fit, and pushing the 101st doubles
        // the array to 200.
        this.EnsureDoubleCapacity();
        if (this.dualTop + 1 >= this.dualStack.Length)
        {
            this.EnsureDualCapacity(2 * this.dualStack.Length);
        }
        this.dualTop++;
        this.doubleTop++;
        this.doubleStack[this.doubleTop] = x;
        this.dualStack[this.dualTop] = MessageType.DOUBLE;
        this.dualIndex[this.dualTop] = (byte)this.doubleTop;
    }

    /**
	 * push int-value in Operation stack.
	 * <p>
	 * @param x     int-value
	 */
    public void PushInt(int x)
    {
        this.EnsureIntCapacity();
        if (this.dualTop + 1 >= this.dualStack.Length)
        {
            this.EnsureDualCapacity(2 * this.dualStack.Length);
        }
        this.dualTop++;
        this.intTop++;
        this.intStack[this.intTop] = x;
        this.dualStack[this.dualTop] = MessageType.INT;
        this.dualIndex[this.dualTop] = (byte)this.intTop;
    }

    /**
	 * Watch Top element, not update stack SP.
	 * <p>
	 * @return              int value: DOUBLE=2, INT=1 ref=0
	 */
    public MessageType PeekKind()
    {
        // Throws IndexOutOfRangeException on an empty stack.
        return this.dualStack[this.dualTop];
    }

    /**
	 * Watch element by index.
	 * <p>
	 * @param   i   from head, "0" - head element
	 * <p>
	 * @return              int value: DOUBLE=2, INT=1 ref=0
	 */
    public MessageType GetKindAt(int i)
    {
        // i counts down from the top, and 0 is the top element.
        if (this.dualTop - i >= 0)
        {
            return this.dualStack[this.dualTop - i];
        }

        throw new System.IndexOutOfRangeException();
    }

    /// <summary>
    /// Get Top element as Double.
    /// </summary>
    /// <returns></returns>
    public double PopNumber()
    {
        // An INT on top is widened to double.
        switch (this.PeekKind())
        {
            case MessageType.INT:
                return this.PopInt();

            case MessageType.DOUBLE:
                return this.PopDouble();
        }

        throw new UnknownTagException(StringDecoder.DecodeString(312646771));
    }

    /// <summary>
    /// Get Top element as integer.
    /// </summary>
    /// <returns></returns>
    public int PopInt()
    {
        int top;
        // The kind on top is not checked. Callers must check PeekKind first, or the typed stack
        // and the dual stack fall out of step.
        this.dualTop--;
        int[] stack = this.intStack;
        top = this.intTop;
        this.intTop = top - 1;
        int progressValue = stack[top];
        return progressValue;
    }

    /// <summary>
    /// Get Top element as double.
    /// </summary>
    /// <returns></returns>
    public double PopDouble()
    {
        int top;
        this.dualTop--;
        double[] stack = this.doubleStack;
        top = this.doubleTop;
        this.doubleTop = top - 1;
        double progressValue = stack[top];
        return progressValue;
    }

    /// <summary>
    /// Get Top element as object.
    /// </summary>
    /// <returns></returns>
    public string PopString()
    {
        int top;
        this.dualTop--;
        string[] stack = this.refStack;
        top = this.refTop;
        this.refTop = top - 1;
        string progressValue = stack[top];
        return progressValue;
    }

    /// <summary>
    /// Get element by index (Value unchanged) element as double.
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public double GetNumberAt(int i)
    {
        // Reads without popping; i counts from the top, as in GetKindAt.
        int number = this.dualTop - i;
        MessageType type = this.dualStack[number];
        int index_a = this.dualIndex[number];
        switch (type)
        {
            case MessageType.INT:
                return this.intStack[index_a];

            case MessageType.DOUBLE:
                return this.doubleStack[index_a];
        }

        throw new UnknownTagException(StringDecoder.DecodeString(312646771));
    }

    /**
	 * Increase stacks, if need.
	 */
    private void EnsureDoubleCapacity()
    {
        if (this.doubleTop + 1 >= this.doubleStack.Length)
        {
            double[] stack = new double[2 * this.doubleStack.Length];
            for (int i = 0; i < this.doubleStack.Length; i++)
            {
                stack[i] = this.doubleStack[i];
            }

            this.doubleStack = stack;

            // The kind and index arrays grow to the new typed length, so they are at least as long
            // as the grown stack.
            this.EnsureDualCapacity(this.doubleStack.Length);
        }
    }

    /**
	 * Increase stack, if need.
	 */
    private void EnsureIntCapacity()
    {
        if (this.intTop + 1 >= this.intStack.Length)
        {
            int[] stack = new int[2 * this.intStack.Length];
            for (int i = 0; i < this.intStack.Length; i++)
            {
                stack[i] = this.intStack[i];
            }

            this.intStack = stack;

            this.EnsureDualCapacity(this.intStack.Length);
        }
    }

    /// <summary>
    /// Increase Dual and info stacks, if need.
    /// </summary>
    /// <param name="length"></param>
    private void EnsureDualCapacity(int length)
    {
        // Never shrinks; it only grows when the requested length exceeds the current one.
        if (length > this.dualStack.Length)
        {
            var dual = new MessageType[length];
            var endPos = default(int);
            for (endPos = 0; endPos < this.dualStack.Length; endPos++)
            {
                dual[endPos] = this.dualStack[endPos];
            }

            this.dualStack = dual;

            var index = new byte[length];
            for (int i = 0; i < this.dualIndex.Length; i++)
            {
                index[i] = this.dualIndex[i];
            }

            this.dualIndex = index;
        }
    }
}
