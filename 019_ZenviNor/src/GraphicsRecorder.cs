/*
 * Records drawing settings by forwarding each call to one setter or reset on the shared
 * GraphicsState2, after converting the arguments. Matrices are wrapped through
 * DocumentWrapperFactory, ZenviNor.Color values are rebuilt as Color2 from their ARGB value, and
 * Pen, Layer2, Text2 and WrapMode are cast to the state's types. Most settings come as a set and
 * reset pair, each with an overload that passes a Layer2 as NativeLayer and one that passes no
 * layer. Clip and EndLayer have no layer overload.
 */
using System;

[System.Serializable]
internal sealed class GraphicsRecorder
{
    /// <summary>
    /// Holds every setting recorded through this object; it is readonly and internal, so other code
    /// in the assembly reads the same instance for the recorder's lifetime.
    /// </summary>
    internal readonly GraphicsState2 state = new GraphicsState2();

    public GraphicsRecorder() { }

    public void Draw(ColorMatrix2 a)
    {
        // Rejects a null matrix before wrapping it, so no brush is set.
        if (a == null) throw new System.ArgumentNullException(ResourceStrings2.GetString(-923750747));
        state.SetBrush(DocumentWrapperFactory.CreateWrapper(a));
    }

    /// <summary>
    /// The Pen is passed on as a BlendMode2 by an explicit cast.
    /// </summary>
    public void Draw(ColorMatrix2 a, Pen b)
    {
        state.SetBrush(DocumentWrapperFactory.CreateWrapper(a), (BlendMode2)b);
    }

    public void Draw(ColorMatrix2 a, Pen b, Layer2 c)
    {
        state.SetBrush(DocumentWrapperFactory.CreateWrapper(a), (BlendMode2)b, (NativeLayer)c);
    }

    public void Fill()
    {
        state.ResetBrush();
    }

    public void Fill(Layer2 a)
    {
        state.ResetBrush((NativeLayer)a);
    }

    public void DrawLines(ColorMatrix2 a, ColorMatrix2 b)
    {
        // Each matrix is wrapped on its own and passed to SetPen in argument order.
        state.SetPen(DocumentWrapperFactory.CreateWrapper(a), DocumentWrapperFactory.CreateWrapper(b));
    }

    public void DrawLines(ColorMatrix2 a, ColorMatrix2 b, Pen c)
    {
        state.SetPen(DocumentWrapperFactory.CreateWrapper(a), DocumentWrapperFactory.CreateWrapper(b), (BlendMode2)c);
    }

    public void DrawLines(ColorMatrix2 a, ColorMatrix2 b, Pen c, Layer2 g)
    {
        state.SetPen(DocumentWrapperFactory.CreateWrapper(a), DocumentWrapperFactory.CreateWrapper(b), (BlendMode2)c, (NativeLayer)g);
    }

    /// <summary>
    /// Writes a through state.SetOpacity; Clear undoes it with ResetOpacity.
    /// </summary>
    public void SetWidth(float a)
    {
        state.SetOpacity(a);
    }

    public void SetWidth(float a, Layer2 b)
    {
        state.SetOpacity(a, (NativeLayer)b);
    }

    public void Clear()
    {
        state.ResetOpacity();
    }

    public void Clear(Layer2 a)
    {
        state.ResetOpacity((NativeLayer)a);
    }

    /// <summary>
    /// Writes a through state.SetWidth; Reset undoes it with ResetWidth.
    /// </summary>
    public void SetOpacity(float a)
    {
        state.SetWidth(a);
    }

    public void SetOpacity(float a, Layer2 b)
    {
        state.SetWidth(a, (NativeLayer)b);
    }

    public void Reset()
    {
        state.ResetWidth();
    }

    public void Reset(Layer2 a)
    {
        state.ResetWidth((NativeLayer)a);
    }

    /// <summary>
    /// Close sets the state flag and Begin clears it.
    /// </summary>
    public void Close()
    {
        state.SetFlag();
    }

    public void Close(Layer2 a)
    {
        state.SetFlag((NativeLayer)a);
    }

    public void Begin()
    {
        state.ResetFlag();
    }

    public void Begin(Layer2 a)
    {
        state.ResetFlag((NativeLayer)a);
    }

    public void SetGradient(ZenviNor.Color a, ZenviNor.Color b)
    {
        // Each colour goes through its ARGB integer to become a Color2.
        state.SetPosition(Color2.FromArgb(a.ToArgb()), Color2.FromArgb(b.ToArgb()));
    }

    public void SetGradient(ZenviNor.Color a, ZenviNor.Color b, Layer2 c)
    {
        state.SetPosition(Color2.FromArgb(a.ToArgb()), Color2.FromArgb(b.ToArgb()), (NativeLayer)c);
    }

    public void Outline()
    {
        state.ResetPosition();
    }

    public void Outline(Layer2 a)
    {
        state.ResetPosition((NativeLayer)a);
    }

    public void DrawText(Text2 a)
    {
        state.SetSize((FontSize)a);
    }

    public void DrawText(Text2 a, Layer2 b)
    {
        state.SetSize((FontSize)a, (NativeLayer)b);
    }

    public void Save()
    {
        state.ResetSize();
    }

    public void Save(Layer2 a)
    {
        state.ResetSize((NativeLayer)a);
    }

    public void DrawString(string a)
    {
        state.SetName(a);
    }

    public void DrawString(string a, Layer2 b)
    {
        state.SetName(a, (NativeLayer)b);
    }

    public void Restore()
    {
        state.ResetName();
    }

    public void Restore(Layer2 a)
    {
        state.ResetName((NativeLayer)a);
    }


    public void DrawPath(ColorPair[] a)
    {
        // The ColorPair array is converted by ColorPairConverter.ToPairs before it reaches the
        // state.
        state.SetStops(ColorPairConverter.ToPairs(a));
    }

    public void DrawPath(ColorPair[] a, Layer2 b)
    {
        state.SetStops(ColorPairConverter.ToPairs(a), (NativeLayer)b);
    }

    public void Transform()
    {
        state.ResetStops();
    }

    public void Transform(Layer2 a)
    {
        state.ResetStops((NativeLayer)a);
    }

    public void Clip(ColorPair[] a)
    {
        // Writes the default stops rather than the stops set by DrawPath; EndLayer resets them.
        state.SetDefaultStops(ColorPairConverter.ToPairs(a));
    }

    public void EndLayer()
    {
        state.ResetDefaultStops();
    }

    public void DrawImage(WrapMode a)
    {
        // Each longer overload adds one argument, a colour and then a bool, passed to SetData
        // after the wrap mode.
        state.SetData((WrapMode2)a);
    }

    public void DrawImage(WrapMode a, ZenviNor.Color b)
    {
        state.SetData((WrapMode2)a, Color2.FromArgb(b.ToArgb()));
    }

    public void DrawImage(WrapMode a, ZenviNor.Color b, bool c)
    {
        state.SetData((WrapMode2)a, Color2.FromArgb(b.ToArgb()), c);
    }
}
