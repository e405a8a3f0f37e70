/// <summary>
/// Holds a weight and an optional level parsed from a text setting, and formats them back. IndexOf
/// skips the first two characters, parses the weight with DefaultFormat, and parses the level too
/// if another token follows. Accept passes both values on with a flag that tells whether the weight
/// is still below -32768.
/// </summary>
internal sealed class PenSetting : NumericFormatBase
{
    /// <summary>
    /// -32769 lies below the -32768 threshold that Accept tests, so it marks a weight that was
    /// never set; -1 marks no level.
    /// </summary>
    private float _nFontSize = -32769f;

    private int _nFontIdx = -1;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922800964);
    }

    public float GetWeight()
    {
        return _nFontSize;
    }

    public void SetWeight(float value)
    {
        _nFontSize = value;
    }

    public int GetLevel()
    {
        return _nFontIdx;
    }

    public void SetLevel(int value)
    {
        _nFontIdx = value;
    }

    public override int IndexOf(string content)
    {
        if (content.Length > 2)
        {
            StringTokenizer commonIterator = new StringTokenizer(content.Substring(2), ResourceStrings2.GetString(-922801540));
            _nFontSize = float.Parse(commonIterator.NextToken(), DefaultFormat);
            if (commonIterator.HasMoreTokens())
            {
                _nFontIdx = int.Parse(commonIterator.NextToken());
            }
            IsEnabled = true;
        }
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        // The negated comparison also treats NaN as unset.
        if (!(_nFontSize >= -32768f))
        {
            state.GetBody().__nfdb7cab2baca578d0400042a(_nFontSize, _nFontIdx, true);
        }
        else
        {
            state.GetBody().__nfdb7cab2baca578d0400042a(_nFontSize, _nFontIdx, false);
        }
    }

    public override string ToString()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(GetName());
        if (IsEnabled)
        {
            stringBuilder.Append(FormatSingle(_nFontSize, null));
            if (_nFontIdx > -1)
            {
                stringBuilder.Append(',');
                stringBuilder.Append(_nFontIdx);
            }
        }
        stringBuilder.Append(';');
        return stringBuilder.ToString();
    }
}
