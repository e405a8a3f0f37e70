/*
 * Implements operators for a stack-based interpreter over graphics state: each one pops arguments
 * from the operand stack returned by GetOperands to change the current state from GetPsState, or
 * pushes values read from that state. Save operators push a state from CopyStateWithOverprint onto
 * Context.GraphicsStates. Restore operators pop from that same stack, calling ResetScope on the
 * outgoing state before SetPsState installs the popped one. Color handling is keyed on the label
 * stored in the current state: SetColorFromSpace and ExecuteCurrentOperator compare it with
 * decoded strings to pick a getter or setter, and ApplyNamedEntry re-enters that dispatch with
 * another name.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class GraphicsOperatorSet : OperationBase
{
    /// <summary>
    /// Read on each use, so every save and restore in this class works on the stack held by
    /// Context.
    /// </summary>
    private Stack<GraphicsState5> GraphicsStatesReference => Context.GraphicsStates;

    public void SaveGraphicsState()
    {
        // Pushes a ReferenceMap built from Context onto the operand stack before saving. The save
        // itself differs from SaveGraphicsStateUnclipped only in passing true, and RestoreStates
        // stops at a popped state whose GetOverprint() is true.
        ReferenceMap state = OperandGraphConverter.Convert(Context);
        GetOperands().Push(state);
        SaveStateP(true);
    }

    public void SaveGraphicsStateUnclipped()
    {
        this.SaveStateP(false);
    }

    private void SaveStateP(bool newState)
    {
        // Only the state returned by CopyStateWithOverprint is pushed; the current state stays
        // installed.
        GraphicsState5 graphicsState = GetPsState().CopyStateWithOverprint(newState);
        GraphicsStatesReference.Push(graphicsState);
    }

    public void PushMarkerCheck()
    {
        // Replaces the top operand with true, so the stack depth is unchanged.
        GetOperands().Pop();
        GetOperands().Push(true);
    }

    public void RestoreGraphicsState()
    {
        // Closes the scope of the outgoing state before replacing it; Stack<T>.Pop throws
        // InvalidOperationException when no state was saved.
        GetPsState().ResetScope();
        SetPsState(GraphicsStatesReference.Pop());
    }

    public void RestoreGraphicsStateKeepClip()
    {
        RestoreStates(true);
    }

    /// <summary>
    /// Pops saved states one at a time, installing each as current, until one reports
    /// GetOverprint() true or the stack is empty. Example with the stack top-first [A (false), B
    /// (true), C]: A is installed, then B, and the loop ends; with keepLast B is pushed back,
    /// leaving [B, C] with B also current. If no state reports true, every state is popped, the
    /// last one stays current and nothing is pushed back.
    /// </summary>
    private void RestoreStates(bool keepLast)
    {
        GraphicsState5 state;
        Stack<GraphicsState5> states = GraphicsStatesReference;
        do
        {
            state = states.Count > 0 ? states.Pop() : null;
            // The break leaves the do-while before its condition runs, so GetOverprint is never
            // called on null.
            if (state == null)
            {
                break;
            }

            GetPsState().ResetScope();
            SetPsState(state);
        }
        while (!state.GetOverprint());

        if (state != null && keepLast)
        {
            states.Push(state);
        }
    }

    public void ClipNonZero()
    {
        GetPsState().BeginScope();
    }

    public void ClipEvenOdd()
    {
        GetPsState().EndScope();
    }

    public void SetLineCapFromOperand()
    {
        // The enum cast does not range-check the popped integer, so any int reaches
        // LineCapConverter. PushLineCap performs the reverse mapping.
        LineCapStyle2 capStyle = (LineCapStyle2)GetOperands().PopInt();
        GetPsState().Pen.LineCap = LineCapConverter.ToLineCap(capStyle);
    }

    public void PushLineCap()
    {
        LineCapStyle2 capStyle = LineCapConverter.FromLineCap(GetPsState().Pen.LineCap);
        GetOperands().Push((int)capStyle);
    }

    public void SetLineJoinFromOperand()
    {
        LineJoinStyle joinStyle = (LineJoinStyle)GetOperands().PopInt();
        GetPsState().Pen.LineJoin = LineJoinConverter.ToLineJoin(joinStyle);
    }

    public void PushLineJoin()
    {
        LineJoinStyle joinStyle = LineJoinConverter.FromLineJoin(GetPsState().Pen.LineJoin);
        GetOperands().Push((int)joinStyle);
    }

    public void SetMiterLimitFromOperand()
    {
        GetPsState().Pen.MiterLimit = GetOperands().PopFloat();
    }

    public void PushMiterLimit()
    {
        GetOperands().Push(GetPsState().Pen.MiterLimit);
    }

    public void PushLineWidth()
    {
        GetOperands().Push(GetPsState().GetIsIsolated());
    }

    public void PushNamedOperand()
    {
        // Wraps the label in a one-element array holding a ByteSegment2.
        GetOperands().Push(new ArrayValue(new object[] { new ByteSegment2(GetPsState().GetLabel()) }));
    }

    public void PushGrayTransfer()
    {
        GetOperands().Push(GetPsState().GrayColorTransfer);
    }

    public void PushColorTransfers()
    {
        var gContext = this.GetPsState();
        // Pushed in the order red, green, blue, gray, so the gray transfer ends on top.
        this.GetOperands().Push(gContext.RedColorTransfer);
        this.GetOperands().Push(gContext.GreenColorTransfer);
        this.GetOperands().Push(gContext.BlueColorTransfer);
        this.GetOperands().Push(gContext.GrayColorTransfer);
    }

    public void PushBlackGeneration()
    {
        this.GetOperands().Push(this.GetPsState().BlackGeneration);
    }

    public void PushUnderColorRemoval()
    {
        this.GetOperands().Push(this.GetPsState().UnderColorRemoval);
    }

    public void SetFlatnessFromOperand()
    {
        GetPsState().Pen.Flatness = GetOperands().PopDouble();
    }

    public void PushFlatness()
    {
        GetOperands().Push(GetPsState().Pen.Flatness);
    }

    public void PushRenderingIntent()
    {
        this.GetOperands().Push(this.GetPsState().GetIsKnockout());
    }

    public void ExecuteCurrentOperator()
    {
        ExecuteCurrentOperator(GetPsState().GetLabel());
    }

    public void SetRgbColor()
    {
        // Pops in reverse: the value component is on top, so callers push hue, saturation, then
        // value.
        float value = this.GetOperands().PopFloat();
        float saturation = this.GetOperands().PopFloat();
        float hue = this.GetOperands().PopFloat();
        // Stores the label before setting the color, so a later SetColorFromSpace or
        // ExecuteCurrentOperator takes the branch matching this label.
        this.GetPsState().SetLabel(StringDecoder.DecodeString(312943955));
        this.GetPsState().Color = ColorConversion5.HsvToColor(hue, saturation, value);
    }

    public void SetColorFromSpace()
    {
        string spaceName = GetPsState().GetLabel();
        // The label written by SetRgbColor is one of the two that select PushRgbComponents. Any
        // label not matched throws NotSupportedException with the label formatted into the
        // message.
        if (spaceName == StringDecoder.DecodeString(312949509) || spaceName == StringDecoder.DecodeString(312943955))
        {
            PushRgbComponents();
        }
        else if (spaceName == StringDecoder.DecodeString(312943971))
        {
            PushCmykComponents();
        }
        else if (spaceName == StringDecoder.DecodeString(312942942))
        {
            PushRgbColor();
        }
        else if (spaceName == StringDecoder.DecodeString(312943656))
        {
            PushWeight();
        }
        else
        {
            throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312943674), GetPsState().GetLabel()));
        }
    }

    public void PushColorComponents()
    {
        // Pushes each value from ColorToHsv in the order it is returned.
        foreach (float component in ColorConversion5.ColorToHsv(GetPsState().Color.ToArgb()))
        {
            this.GetOperands().Push(component);
        }
    }

    public void SetGrayColor()
    {
        GetPsState().Color = ColorConversion5.GrayToColor(GetOperands().PopDouble());
    }

    public void PushRgbColor()
    {
        GetOperands().Push(ColorConversion5.GetLuminance(GetPsState().Color));
    }

    public void SetColorFromArray()
    {
        // Any exception inside the try is caught and discarded, and the color keeps the value it
        // had at that point.
        try
        {
            ObjectStack operands = GetOperands();
            // Reads at most three operands, stopping at the first that is not an int, double or
            // float. Each is clamped to [0, 1], e.g. 1.4 becomes 1.
            int count = Math.Min(operands.Count, 3);
            List<double> components = new List<double>(count);
            for (int i = 0; i < count; i++)
            {
                object top = operands.Peek();
                if (!(top is double) && !(top is float) && !(top is int))
                {
                    break;
                }

                double component = operands.PopDouble();
                component = Math.Min(Math.Max(component, 0d), 1d);
                components.Add(component);
            }

            // Components were collected top first, so index 2 is the earliest pushed. For example,
            // operands pushed 0.2, 0.5, 0.9 give components [0.9, 0.5, 0.2] and RgbToColor(0.2,
            // 0.5, 0.9). With fewer than three numbers the color is unchanged, but the numbers
            // already read stay popped.
            if (components.Count == 3)
            {
                GetPsState().Color = ColorConversion5.RgbToColor(components[2], components[1], components[0]);
            }
        }
        catch
        {
        }
    }

    public void PushRgbComponents()
    {
        double red, green, blue;
        ColorConversion5.ColorToRgb(GetPsState().Color, out red, out green, out blue);
        // Blue ends on top, which is the layout SetColorFromArray reads back into the same red,
        // green, blue order.
        this.GetOperands().Push(red);
        this.GetOperands().Push(green);
        this.GetOperands().Push(blue);
    }

    public void SetCmykColor()
    {
        // K is popped first, so operands are pushed c, m, y, k, the same order PushCmykComponents
        // produces.
        var k = this.GetOperands().PopDouble();
        var y = this.GetOperands().PopDouble();
        var m = this.GetOperands().PopDouble();
        var c = this.GetOperands().PopDouble();
        this.GetPsState().Color = ColorConversion5.CmykToColor(c, m, y, k);
    }

    public void PushCmykComponents()
    {
        double c, m, y, k;
        ColorConversion5.ColorToCmyk(this.GetPsState().Color, out c, out m, out y, out k);
        this.GetOperands().Push(c);
        this.GetOperands().Push(m);
        this.GetOperands().Push(y);
        this.GetOperands().Push(k);
    }

    public void DoNothing()
    {
    }

    public void PushZeroVector()
    {
        // Pushes three int zeros, the default value of each element of a new int[3].
        GetOperands().PushAll(new int[3]);
    }

    public void PopOperand()
    {
        GetOperands().Pop();
    }

    public void PushEmptyOperand()
    {
        GetOperands().Push(new PropertyDictionary());
    }

    private void SetWeightFromOperand()
    {
        // GetSoftMask must return a WeightedNode; for any other object the as-cast gives null and
        // the call below throws NullReferenceException. PushWeight has the same requirement.
        WeightedNode node = GetPsState().GetSoftMask() as WeightedNode;
        node.SetWeight(GetOperands().PopInt());
    }

    private void PushWeight()
    {
        WeightedNode node = GetPsState().GetSoftMask() as WeightedNode;
        GetOperands().Push(node.GetWeight());
    }

    private void ExecuteCurrentOperator(string spaceName)
    {
        // These two labels are first rewritten to the label SetRgbColor stores, so later
        // SetColorFromSpace calls push RGB components. The next branch reads the same three
        // numbers without rewriting the label.
        if (spaceName == StringDecoder.DecodeString(312949509) || spaceName == StringDecoder.DecodeString(312949523))
        {
            GetPsState().SetLabel(StringDecoder.DecodeString(312943955));
            SetColorFromArray();
        }
        else if (spaceName == StringDecoder.DecodeString(312943955))
        {
            SetColorFromArray();
        }
        else if (spaceName == StringDecoder.DecodeString(312942625))
        {
            ApplyNamedEntry();
        }
        else if (spaceName == StringDecoder.DecodeString(312943971))
        {
            SetCmykColor();
        }
        else if (spaceName == StringDecoder.DecodeString(312942942))
        {
            SetGrayColor();
        }
        else if (spaceName == StringDecoder.DecodeString(312943656))
        {
            SetWeightFromOperand();
        }
        else
        {
            throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312943674), spaceName));
        }
    }

    private void ApplyNamedEntry()
    {
        // The soft mask must be a NamedEntry. Its owner is passed to the interpreter first, and
        // then dispatch repeats with the entry's name in place of the current label.
        NamedEntry entry = GetPsState().GetSoftMask() as NamedEntry;
        Context.Interpreter.Execute((IEnumerable<object>)entry.GetOwner(), false);
        ExecuteCurrentOperator(entry.GetName());
    }
}
