/*
 * Runs stack-based operators that read and change the current graphics state. Operands come off
 * and go onto the stack returned by GetTextStyles, and results land in the block from
 * GetCurrentBlock. Saved states live on a separate stack kept by Document: OpenScope and
 * CloseScope push onto it, and RestoreState and RestoreAll pop from it, so each restore needs an
 * earlier save. Color operators go by the current color space name. Dispatch pops that name's
 * components and DispatchColorOperator pushes them, with matching counts.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Executes graphics state and color operators.
/// </summary>
[Configuration(FormatKind.Explicit)]
internal sealed class OperatorDispatcher : ElementBase2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OperatorDispatcher"/> class.
    /// </summary>
    public OperatorDispatcher()
    {
    }

    /// <summary>
    /// The stack is fetched from Document on each call rather than being held in this object.
    /// </summary>
    private Stack<GraphicsState> GetSavedStates()
    {
        return Document.GetStateStack();
    }

    /// <summary>
    /// Opens a new scope and saves the current state.
    /// </summary>
    public void OpenScope()
    {
        // The marker goes onto the operand stack before the state is saved, so it sits below any
        // operands pushed inside the scope.
        ColorTypeMarker marker = ObjectGraphRestorer.BuildReferenceTable(Document);
        GetTextStyles().Push(marker);
        SaveState(true);
    }

    /// <summary>
    /// Saves the current state.
    /// </summary>
    public void CloseScope()
    {
        SaveState(false);
    }

    /// <summary>
    /// Pushes the result of Clone(isScope). OpenScope passes true and CloseScope passes false.
    /// </summary>
    private void SaveState(bool isScope)
    {
        GraphicsState state = GetCurrentBlock().Clone(isScope);
        GetSavedStates().Push(state);
    }

    /// <summary>
    /// Replaces the top operand by a boolean result.
    /// </summary>
    public void CheckIsType()
    {
        // The top operand is discarded and true is pushed, so the result is true whatever the
        // operand was.
        GetTextStyles().Pop();
        GetTextStyles().Push(true);
    }

    /// <summary>
    /// Restores the last saved state.
    /// </summary>
    public void RestoreState()
    {
        // The current path is ended before the block is replaced. Stack<T>.Pop throws
        // InvalidOperationException when nothing was saved.
        GetCurrentBlock().EndPath();
        SetCurrentBlock(GetSavedStates().Pop());
    }

    /// <summary>
    /// Restores the states up to the last scope.
    /// </summary>
    public void RestoreAll()
    {
        RestoreUntilScope(true);
    }

    private void RestoreUntilScope(bool keepScope)
    {
        Stack<GraphicsState> stack = GetSavedStates();
        GraphicsState state;
        // Each popped state becomes current, after the path of the state it replaces is ended. The
        // loop stops at the first state whose GetIsBusy is true; state is null only when the stack
        // ran out.
        while ((state = stack.Count > 0 ? stack.Pop() : null) != null)
        {
            GetCurrentBlock().EndPath();
            SetCurrentBlock(state);
            if (state.GetIsBusy())
            {
                break;
            }
        }

        // Only a state found by the break is pushed back, so with keepScope it stays both current
        // and saved. Example: with saved A (busy), B and C, C on top, the loop pops C, B and A,
        // makes A current and pushes A again.
        if (state != null && keepScope)
        {
            stack.Push(state);
        }
    }

    public void BeginGroup()
    {
        GetCurrentBlock().BeginContext();
    }

    public void EndGroup()
    {
        GetCurrentBlock().EndContext();
    }

    /// <summary>
    /// Sets the line cap from the stack.
    /// </summary>
    public void StoreFlags()
    {
        // The popped integer is cast to CapStyle without a range check, and LineCapConverter maps
        // it to the stroke's cap. LoadFlags maps it back.
        CapStyle cap = (CapStyle)GetTextStyles().PopInt();
        GetCurrentBlock().StrokeStyle.LineCap = LineCapConverter.ToLineCap(cap);
    }

    /// <summary>
    /// Pushes the line cap.
    /// </summary>
    public void LoadFlags()
    {
        CapStyle cap = LineCapConverter.ToCapStyle(GetCurrentBlock().StrokeStyle.LineCap);
        GetTextStyles().Push((int)cap);
    }

    /// <summary>
    /// Sets the line join from the stack.
    /// </summary>
    public void StoreSetting()
    {
        // Same pattern as StoreFlags, for the line join through LineJoinConverter.
        LineJoinStyle join = (LineJoinStyle)GetTextStyles().PopInt();
        GetCurrentBlock().StrokeStyle.LineJoin = LineJoinConverter.ToLineJoin(join);
    }

    /// <summary>
    /// Pushes the line join.
    /// </summary>
    public void LoadSetting()
    {
        LineJoinStyle join = LineJoinConverter.FromLineJoin(GetCurrentBlock().StrokeStyle.LineJoin);
        GetTextStyles().Push((int)join);
    }

    public void StoreFloat()
    {
        GetCurrentBlock().StrokeStyle.MiterLimit = GetTextStyles().PopFloat();
    }

    public void LoadFloat()
    {
        GetTextStyles().Push(GetCurrentBlock().StrokeStyle.MiterLimit);
    }

    public void PushCurrentName()
    {
        GetTextStyles().Push(GetCurrentBlock().GetIsClosed());
    }

    public void PushNameArray()
    {
        // The text value is wrapped as a one-element array holding a ByteText.
        GetTextStyles().Push(new ObjectArrayList(new object[] { new ByteText(GetCurrentBlock().GetTextValue()) }));
    }

    public void PushWidth()
    {
        GetTextStyles().Push(GetCurrentBlock().OutlinePen);
    }

    public void PushAllValues()
    {
        GraphicsState state = GetCurrentBlock();
        // Pushed in this order, OutlinePen ends on top and JoinPen deepest.
        GetTextStyles().Push(state.JoinPen);
        GetTextStyles().Push(state.DashPen);
        GetTextStyles().Push(state.FillPen);
        GetTextStyles().Push(state.OutlinePen);
    }

    public void PushOrigin()
    {
        GetTextStyles().Push(GetCurrentBlock().StartPen);
    }

    public void PushExtent()
    {
        GetTextStyles().Push(GetCurrentBlock().EndPen);
    }

    public void StoreSlot()
    {
        GetCurrentBlock().StrokeStyle.Thickness = GetTextStyles().PopDouble();
    }

    public void LoadSlot()
    {
        GetTextStyles().Push(GetCurrentBlock().StrokeStyle.Thickness);
    }

    public void PushState()
    {
        GetTextStyles().Push(GetCurrentBlock().GetIsFilled());
    }

    /// <summary>
    /// Applies the current color space name.
    /// </summary>
    public void DispatchCurrentName()
    {
        Dispatch(GetCurrentBlock().GetTextValue());
    }

    /// <summary>
    /// Sets the stroke color from three HSV components on the stack.
    /// </summary>
    public void ApplyColorRgb()
    {
        // Operands pop in reverse of push order, so they must be pushed as hue, saturation,
        // brightness. The color space name is set before the color.
        float brightness = GetTextStyles().PopFloat();
        float saturation = GetTextStyles().PopFloat();
        float hue = GetTextStyles().PopFloat();
        GetCurrentBlock().SetTextValue(StringTable.GetString(1522694869));
        GetCurrentBlock().StrokeColor = ColorConversions2.HsvToColor(hue, saturation, brightness);
    }

    /// <summary>
    /// Pushes the stroke color components of the current color space.
    /// </summary>
    public void DispatchColorOperator()
    {
        string name = GetCurrentBlock().GetTextValue();
        // Each branch pushes what Dispatch pops for the same name: three components, four CMYK
        // values, one gray value, or the end index. An unknown name throws NotSupportedException.
        if (name == StringTable.GetString(1522688169) || name == StringTable.GetString(1522694869))
        {
            PushHsvFromColor();
        }
        else if (name == StringTable.GetString(1522694853))
        {
            PushCmykFromColor();
        }
        else if (name == StringTable.GetString(1522695909))
        {
            PushRgbFromColor();
        }
        else if (name == StringTable.GetString(1522693532))
        {
            PushEndIndex();
        }
        else
        {
            throw new NotSupportedException(string.Format(StringTable.GetString(1522693506), GetCurrentBlock().GetTextValue()));
        }
    }

    public void PushColorComponents()
    {
        // Each component from ColorToHsv is pushed in turn, so the last one ends on top.
        foreach (float component in ColorConversions2.ColorToHsv(GetCurrentBlock().StrokeColor.ToArgb()))
        {
            GetTextStyles().Push(component);
        }
    }

    public void StoreColorFromStack()
    {
        GetCurrentBlock().StrokeColor = ColorConversions2.GrayToColor(GetTextStyles().PopDouble());
    }

    public void PushRgbFromColor()
    {
        GetTextStyles().Push(ColorConversions2.ColorToGray(GetCurrentBlock().StrokeColor));
    }

    /// <summary>
    /// Sets the stroke color from up to three numeric components on the stack.
    /// </summary>
    public void ReadRgbFromStack()
    {
        // Any exception is swallowed. A bad operand then leaves the color unchanged, but values
        // already popped stay consumed.
        try
        {
            MarkedStack stack = GetTextStyles();
            // At most three operands are examined. Reading stops at the first that is not a
            // double, float or int, and values popped before it are not put back.
            int count = Math.Min(stack.Count, 3);
            List<double> values = new List<double>(count);
            for (int i = 0; i < count; i++)
            {
                object top = stack.Peek();
                if (!(top is double) && !(top is float) && !(top is int))
                {
                    break;
                }

                double value = stack.PopDouble();
                // Each value is clamped to 0..1, so 1.5 becomes 1 and -0.1 becomes 0.
                value = Math.Min(Math.Max(value, 0d), 1d);
                values.Add(value);
            }

            // Popping reverses the order, so values[2] is the deepest operand. Example: operands
            // 0.2, 1.5, -0.1 with -0.1 on top give values [0, 1, 0.2] and the call
            // ColorFromRgbDoubles(0.2, 1, 0). With fewer than three numbers the color is left as
            // it was.
            if (values.Count == 3)
            {
                GetCurrentBlock().StrokeColor = ColorConversions2.ColorFromRgbDoubles(values[2], values[1], values[0]);
            }
        }
        catch
        {
        }
    }

    public void PushHsvFromColor()
    {
        double first, second, third;
        ColorConversions2.SplitRgb(GetCurrentBlock().StrokeColor, out first, out second, out third);
        GetTextStyles().Push(first);
        GetTextStyles().Push(second);
        GetTextStyles().Push(third);
    }

    public void ReadColorFromStack()
    {
        // Black is on top, so operands must be pushed cyan, magenta, yellow, black, which is the
        // order PushCmykFromColor uses.
        double black = GetTextStyles().PopDouble();
        double yellow = GetTextStyles().PopDouble();
        double magenta = GetTextStyles().PopDouble();
        double cyan = GetTextStyles().PopDouble();
        GetCurrentBlock().StrokeColor = ColorConversions2.CmykToColor(cyan, magenta, yellow, black);
    }

    public void PushCmykFromColor()
    {
        double cyan, magenta, yellow, black;
        ColorConversions2.ColorToCmyk(GetCurrentBlock().StrokeColor, out cyan, out magenta, out yellow, out black);
        GetTextStyles().Push(cyan);
        GetTextStyles().Push(magenta);
        GetTextStyles().Push(yellow);
        GetTextStyles().Push(black);
    }

    public void NoOp()
    {
    }

    public void PushZeroArray()
    {
        // Pushes three zero integers.
        GetTextStyles().PushRange<int>(new int[3]);
    }

    public void DiscardTop()
    {
        GetTextStyles().Pop();
    }

    public void PushNewObject()
    {
        GetTextStyles().Push(new PropertyDictionary());
    }

    /// <summary>
    /// The font info must be a ValueNode. Otherwise the as cast yields null and the call throws
    /// NullReferenceException.
    /// </summary>
    private void StoreEndIndex()
    {
        (GetCurrentBlock().GetFontInfo() as ValueNode).SetEndIndex(GetTextStyles().PopInt());
    }

    private void PushEndIndex()
    {
        // Same ValueNode precondition as StoreEndIndex.
        ValueNode node = GetCurrentBlock().GetFontInfo() as ValueNode;
        GetTextStyles().Push(node.GetEndIndex());
    }

    private void Dispatch(string name)
    {
        // Both names are replaced by the name handled in the next branch, so later
        // DispatchColorOperator calls see only that name. The operands are then read as in that
        // branch.
        if (name == StringTable.GetString(1522688169) || name == StringTable.GetString(1522688155))
        {
            GetCurrentBlock().SetTextValue(StringTable.GetString(1522694869));
            ReadRgbFromStack();
            return;
        }

        if (name == StringTable.GetString(1522694869))
        {
            ReadRgbFromStack();
            return;
        }

        if (name == StringTable.GetString(1522694554))
        {
            DispatchAlternate();
            return;
        }

        if (name == StringTable.GetString(1522694853))
        {
            ReadColorFromStack();
            return;
        }

        if (name == StringTable.GetString(1522695909))
        {
            StoreColorFromStack();
            return;
        }

        if (name == StringTable.GetString(1522693532))
        {
            StoreEndIndex();
            return;
        }

        // An unknown name throws NotSupportedException with the name in the message.
        throw new NotSupportedException(string.Format(StringTable.GetString(1522693506), name));
    }

    /// <summary>
    /// Runs the entry's payload through the document interpreter, then dispatches again on the
    /// entry's own name. Whatever the payload leaves on the operand stack is what that second
    /// Dispatch pops.
    /// </summary>
    private void DispatchAlternate()
    {
        ValueEntry entry = GetCurrentBlock().GetFontInfo() as ValueEntry;
        Document.GetInterpreter().Execute(entry.GetPayload(), false);
        Dispatch(entry.GetName());
    }
}
