/*
 * Fixed rendering settings checked once at construction: width and height must be at least 1, a
 * null label becomes empty and a null mode becomes DefaultStyles.ayc. Offsets and limit are stored
 * unchecked, so they may be zero or negative.
 */
using System;

internal sealed class RenderSettings
{
    private readonly int _limit;
    private readonly int _offsetX;
    private readonly int _offsetY;
    private readonly int _width;
    private readonly int _height;
    private readonly DefaultStyles _mode;
    private readonly string _label;

    public RenderSettings(int offsetX, int offsetY, string label, DefaultStyles mode, int width, int height, int limit)
    {
        if (width < 1 || height < 1)
            throw new ArgumentOutOfRangeException(width < 1 ? ResourceStrings.azv(844098465) : ResourceStrings.azv(844098135));

        this._offsetX = offsetX;
        this._offsetY = offsetY;
        this._label = label == null ? string.Empty : label;
        this._mode = mode == null ? DefaultStyles.ayc : mode;
        this._width = width;
        this._height = height;
        this._limit = limit;
    }

    public string GetLabel()
    {
        return this._label;
    }

    public DefaultStyles GetMode()
    {
        return this._mode;
    }

    public int GetOffsetX()
    {
        return this._offsetX;
    }

    public int GetOffsetY()
    {
        return this._offsetY;
    }

    public int GetLimit()
    {
        return this._limit;
    }

    public int GetWidth()
    {
        return this._width;
    }

    public int GetHeight()
    {
        return this._height;
    }
}
