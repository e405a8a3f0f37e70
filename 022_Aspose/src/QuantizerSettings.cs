/*
 * Holds tuning values for a quantizer as plain fields behind get and set methods, with no
 * validation and no coupling between them. The six integer tables start from the matching
 * DefaultFontSource tables, the depth range starts at 1 to 7, the threshold at 0.039625, the
 * tolerance at 0.06 and the seed at long.MinValue. Every other field starts at zero or false.
 */
using System.Collections.Generic;

internal sealed class QuantizerSettings
{
    private int _iterationCount;
    private int _passCount;
    private bool _isEnabled;
    private int _sampleSize;
    private int _windowSize;
    private int _startIndex;
    private int _endIndex;
    /// <summary>
    /// The table getters and setters pass the array reference straight through with no copy.
    /// Changing an array returned by a getter therefore changes the array these settings hold.
    /// </summary>
    private int[] _redTable = DefaultFontSource.DefaultRedTable;
    private int[] _greenTable = DefaultFontSource.DefaultGreenTable;
    private int[] _blueTable = DefaultFontSource.DefaultBlueTable;
    private int[] _alphaTable = DefaultFontSource.DefaultAlphaTable;
    private int[] _depthTable = DefaultFontSource.DefaultDepthTable;
    private int[] _scaleTable = DefaultFontSource.DefaultScaleTable;
    private double _threshold = 0.039625;
    private int _maxDepth = 7;
    private int _minDepth = 1;
    private double _tolerance = 0.06;
    private long _seedValue = long.MinValue;

    public int[] GetRedTable()
    {
        return _redTable;
    }

    public void SetRedTable(int[] value)
    {
        _redTable = value;
    }

    internal void SetRedTableFromList(List<int> value)
    {
        // Unlike the other table setters, this copies the list into a new array, so later changes
        // to the list do not reach the settings. A null list throws.
        _redTable = value.ToArray();
    }

    public int[] GetGreenTable()
    {
        return _greenTable;
    }

    public void SetGreenTable(int[] value)
    {
        _greenTable = value;
    }

    public int[] GetBlueTable()
    {
        return _blueTable;
    }

    public void SetBlueTable(int[] value)
    {
        _blueTable = value;
    }

    public int[] GetAlphaTable()
    {
        return _alphaTable;
    }

    public void SetAlphaTable(int[] value)
    {
        _alphaTable = value;
    }

    public int[] GetDepthTable()
    {
        return _depthTable;
    }

    public void SetDepthTable(int[] value)
    {
        _depthTable = value;
    }

    public int[] GetScaleTable()
    {
        return _scaleTable;
    }

    public void SetScaleTable(int[] value)
    {
        _scaleTable = value;
    }

    public double GetThreshold()
    {
        return _threshold;
    }

    public void SetThreshold(double value)
    {
        _threshold = value;
    }

    public int GetMaxDepth()
    {
        return _maxDepth;
    }

    public void SetMaxDepth(int value)
    {
        _maxDepth = value;
    }

    public int GetMinDepth()
    {
        return _minDepth;
    }

    public void SetMinDepth(int value)
    {
        // Nothing keeps the minimum depth at or below the maximum, so callers must set a
        // consistent pair.
        _minDepth = value;
    }

    public int GetIterationCount()
    {
        return _iterationCount;
    }

    public void SetIterationCount(int value)
    {
        _iterationCount = value;
    }

    public int GetPassCount()
    {
        return _passCount;
    }

    public void SetPassCount(int value)
    {
        _passCount = value;
    }

    public bool GetIsEnabled()
    {
        return _isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        _isEnabled = value;
    }

    public int GetSampleSize()
    {
        return _sampleSize;
    }

    public void SetSampleSize(int value)
    {
        _sampleSize = value;
    }

    public double GetTolerance()
    {
        return _tolerance;
    }

    public void SetTolerance(double value)
    {
        _tolerance = value;
    }

    public int GetWindowSize()
    {
        return _windowSize;
    }

    public void SetWindowSize(int value)
    {
        _windowSize = value;
    }

    public long GetSeedValue()
    {
        return _seedValue;
    }

    public void SetSeedValue(long value)
    {
        _seedValue = value;
    }

    public int GetStartIndex()
    {
        return _startIndex;
    }

    public void SetStartIndex(int value)
    {
        _startIndex = value;
    }

    public int GetEndIndex()
    {
        return _endIndex;
    }

    public void SetEndIndex(int value)
    {
        _endIndex = value;
    }
}
