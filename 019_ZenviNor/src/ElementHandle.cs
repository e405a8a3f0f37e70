/*
 * Wraps a GraphicsState2 and forwards each call to one of its Set or Reset members, passing a
 * NativeLayer through wherever an overload takes one. The handle adds no logic of its own except
 * in SetSource, which also caches the wrap mode and color so GetPrimarySource and
 * GetSecondarySource can return them without reading the state. Clone and Dispose act on the
 * wrapped state.
 */
using System;

internal sealed class ElementHandle : ICloneable, IDisposable
{
    private GraphicsState2 _state;

    private WrapMode2 _wrapMode;

    private Color2 _color;

    private bool _flag;

    public ElementHandle()
    {
        _state = new GraphicsState2();
    }

    /// <summary>
    /// The given state is wrapped as it is, and Dispose on this handle disposes it.
    /// </summary>
    public ElementHandle(GraphicsState2 state)
    {
        _state = state;
    }

    /// <summary>
    /// The method names do not follow the state members they call: Restart resets the brush,
    /// Suspend the width, Resume the flag, Advance the size, Rewind the name, Commit the stops and
    /// Discard the opacity.
    /// </summary>
    public void Reset()
    {
        _state.ResetDefaultStops();
    }

    public void Refresh()
    {
        _state.ResetPosition();
    }

    public void Refresh(NativeLayer layer)
    {
        _state.ResetPosition(layer);
    }

    public void Restart()
    {
        _state.ResetBrush();
    }

    public void Restart(NativeLayer layer)
    {
        _state.ResetBrush(layer);
    }

    public void Suspend()
    {
        _state.ResetWidth();
    }

    public void Suspend(NativeLayer layer)
    {
        _state.ResetWidth(layer);
    }

    public void Resume()
    {
        _state.ResetFlag();
    }

    public void Resume(NativeLayer layer)
    {
        _state.ResetFlag(layer);
    }

    public void Advance()
    {
        _state.ResetSize();
    }

    public void Advance(NativeLayer layer)
    {
        _state.ResetSize(layer);
    }

    public void Rewind()
    {
        _state.ResetName();
    }

    public void Rewind(NativeLayer layer)
    {
        _state.ResetName(layer);
    }

    public void Commit()
    {
        _state.ResetStops();
    }

    public void Commit(NativeLayer layer)
    {
        _state.ResetStops(layer);
    }

    public void Discard()
    {
        _state.ResetOpacity();
    }

    public void Discard(NativeLayer layer)
    {
        _state.ResetOpacity(layer);
    }

    public void Dispose()
    {
        _state.Dispose();
    }

    public object Clone()
    {
        // Only the state is cloned; in the copy, the wrap mode and color cached by SetSource stay
        // at their defaults until SetSource is called on it.
        ElementHandle clone = new ElementHandle((GraphicsState2)_state.Clone());
        return clone;
    }

    /// <summary>
    /// The setters are named in the same loose way: Attach sets the transform, AddRange the default
    /// stops, Connect the position, Join the pen, Detach the brush, Scale the width, Invalidate the
    /// flag, Bind the size and Populate the stops.
    /// </summary>
    public void Attach(BufferedItems items, NativeLayer layer)
    {
        _state.SetTransform(items, layer);
    }

    public void AddRange(ItemPair3[] pairs)
    {
        _state.SetDefaultStops(pairs);
    }

    public void Connect(Color2 first, Color2 second)
    {
        _state.SetPosition(first, second);
    }

    public void Connect(Color2 first, Color2 second, NativeLayer layer)
    {
        _state.SetPosition(first, second, layer);
    }

    public void Join(Matrix5 first, Matrix5 second)
    {
        _state.SetPen(first, second);
    }

    public void Join(Matrix5 first, Matrix5 second, BlendMode2 mode)
    {
        _state.SetPen(first, second, mode);
    }

    public void Join(Matrix5 first, Matrix5 second, BlendMode2 mode, NativeLayer layer)
    {
        _state.SetPen(first, second, mode, layer);
    }

    public void Detach(Matrix5 matrix)
    {
        _state.SetBrush(matrix);
    }

    public void Detach(Matrix5 matrix, BlendMode2 mode)
    {
        _state.SetBrush(matrix, mode);
    }

    public void Detach(Matrix5 matrix, BlendMode2 mode, NativeLayer layer)
    {
        _state.SetBrush(matrix, mode, layer);
    }

    public void Scale(float width)
    {
        _state.SetWidth(width);
    }

    public void Scale(float width, NativeLayer layer)
    {
        _state.SetWidth(width, layer);
    }

    public void Invalidate()
    {
        _state.SetFlag();
    }

    public void Invalidate(NativeLayer layer)
    {
        _state.SetFlag(layer);
    }

    public void Bind(FontSize size)
    {
        _state.SetSize(size);
    }

    public void Bind(FontSize size, NativeLayer layer)
    {
        _state.SetSize(size, layer);
    }

    public void SetTitle(string name)
    {
        _state.SetName(name);
    }

    public void SetTitle(string name, NativeLayer layer)
    {
        _state.SetName(name, layer);
    }

    public void Populate(ItemPair3[] pairs)
    {
        _state.SetStops(pairs);
    }

    public void Populate(ItemPair3[] pairs, NativeLayer layer)
    {
        _state.SetStops(pairs, layer);
    }

    public void Adjust(float opacity)
    {
        _state.SetOpacity(opacity);
    }

    public void Adjust(float opacity, NativeLayer layer)
    {
        _state.SetOpacity(opacity, layer);
    }

    /// <summary>
    /// Each SetSource overload stores only what it receives, so after SetSource(mode) the color
    /// from GetSecondarySource is whatever an earlier call left, or the default.
    /// </summary>
    public void SetSource(WrapMode2 mode)
    {
        _wrapMode = mode;
        _state.SetData(mode);
    }

    public void SetSource(WrapMode2 mode, Color2 color)
    {
        _wrapMode = mode;
        _color = color;
        _state.SetData(mode, color);
    }

    public void SetSource(WrapMode2 mode, Color2 color, bool flag)
    {
        _wrapMode = mode;
        _color = color;
        _flag = flag;
        _state.SetData(mode, color, flag);
    }

    public WrapMode2 GetPrimarySource()
    {
        return _wrapMode;
    }

    public Color2 GetSecondarySource()
    {
        return _color;
    }

    /// <summary>
    /// Returns the wrapped state itself, so changes made through it bypass the cached values above.
    /// </summary>
    public GraphicsState2 GetTarget()
    {
        return _state;
    }
}
