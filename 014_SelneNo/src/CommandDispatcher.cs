/// <summary>
/// Routes a name to one handler that writes a value into the EncoderParameters2 given at
/// construction. SetName compares the name against a fixed chain of decoded strings and calls the
/// first matching handler. Each handler reads either an int array or a single int from the base
/// reader and passes it to one parameters setter; two handlers read through GetObjects().cson()
/// instead. A null or unmatched name reads nothing and changes nothing. The threshold checker is
/// built once in the constructor from the same GetObjects() source.
/// </summary>
internal sealed class CommandDispatcher : DescriptorWrapperBase
{
    private CountThresholdChecker thresholdChecker;
    private EncoderParameters2 parameters;
    public CommandDispatcher(IDocumentParts parts, EncoderParameters2 encoderParameters)
        : base(parts)
    {
        parameters = encoderParameters;
        thresholdChecker = new CountThresholdChecker(GetObjects());
    }
    public override void SetName(string name)
    {
        // Returning here means no comparison runs and no value is read from the source.
        if (name == null)
        {
            return;
        }
        // Tests run top to bottom and stop at the first match, so each call runs at most one
        // handler.
        if (name == StringDecoder.DecodeString(312648185))
        {
            ApplyPrimaryValues();
        }
        else if (name == StringDecoder.DecodeString(312648070))
        {
            ApplySecondaryValues();
        }
        else if (name == StringDecoder.DecodeString(312648087))
        {
            ApplyTertiaryValues();
        }
        else if (name == StringDecoder.DecodeString(312648101))
        {
            ApplyQuaternaryValues();
        }
        else if (name == StringDecoder.DecodeString(312648012))
        {
            SetLabel();
        }
        else if (name == StringDecoder.DecodeString(312648000))
        {
            SetWidth();
        }
        else if (name == StringDecoder.DecodeString(312648020))
        {
            SetHeight();
        }
        else if (name == StringDecoder.DecodeString(312648040))
        {
            SetDepth();
        }
        else if (name == StringDecoder.DecodeString(312648052))
        {
            SetOffset();
        }
        else if (name == StringDecoder.DecodeString(312647980))
        {
            SetScale();
        }
        else if (name == StringDecoder.DecodeString(312647996))
        {
            SetAngle();
        }
        else if (name == StringDecoder.DecodeString(312647932))
        {
            SetColor();
        }
        else if (name == StringDecoder.DecodeString(312647884))
        {
            ApplyGradientValues();
        }
        else if (name == StringDecoder.DecodeString(312647900))
        {
            ApplyPatternValues();
        }
        else if (name == StringDecoder.DecodeString(312647916))
        {
            SetEnabled();
        }
        else if (name == StringDecoder.DecodeString(312647936))
        {
            SetOpacity();
        }
        else if (name == StringDecoder.DecodeString(312647823))
        {
            SetBorder();
        }
        else if (name == StringDecoder.DecodeString(312647833))
        {
            SetStyle();
        }
    }
    public void ApplyPrimaryValues()
    {
        // ReadIntArray may return null; then SetTableOne is skipped and any table set earlier
        // stays in parameters. The other array handlers follow the same rule.
        int[] values = ReadIntArray();
        if (values != null)
        {
            parameters.SetTableOne(values);
        }
    }
    public void ApplySecondaryValues()
    {
        int[] values = ReadIntArray();
        if (values != null)
        {
            parameters.SetTableTwo(values);
        }
    }
    public void ApplyTertiaryValues()
    {
        int[] values = ReadIntArray();
        if (values != null)
        {
            parameters.SetTableThree(values);
        }
    }
    public void ApplyQuaternaryValues()
    {
        int[] values = ReadIntArray();
        if (values != null)
        {
            parameters.SetTableFour(values);
        }
    }
    public void SetLabel()
    {
        // The handler's name and the parameter it fills differ, as with several handlers below; go
        // by the setter each one calls.
        parameters.SetWindowSize(ReadIntValue());
    }
    public void SetWidth()
    {
        parameters.SetBlockSize(ReadIntValue());
    }
    public void SetHeight()
    {
        parameters.SetMinimumValue(ReadIntValue());
    }
    public void SetDepth()
    {
        parameters.SetLimit(ReadIntValue());
    }
    public void SetOffset()
    {
        parameters.SetOffset(ReadIntValue());
    }
    public void SetScale()
    {
        // The gain factor comes from cson() on GetObjects() rather than from ReadIntValue, so its
        // type follows what cson returns.
        parameters.SetGainFactor(GetObjects().cson());
    }
    public void SetAngle()
    {
        parameters.SetDepth(ReadIntValue());
    }
    public void SetColor()
    {
        parameters.SetPasses(ReadIntValue());
    }
    public void ApplyGradientValues()
    {
        int[] values = ReadIntArray();
        if (values != null)
        {
            parameters.SetTableFive(values);
        }
    }
    public void ApplyPatternValues()
    {
        int[] values = ReadIntArray();
        if (values != null)
        {
            parameters.SetTableSix(values);
        }
    }
    public void SetEnabled()
    {
        // Convert.ToBoolean maps 0 to false and any other int to true, so a read value of 2 gives
        // true.
        parameters.SetUseFlag(System.Convert.ToBoolean(ReadIntValue()));
    }
    public void SetOpacity()
    {
        parameters.SetThreshold(ReadIntValue());
    }
    public void SetBorder()
    {
        // Like the gain factor, the ratio is read through cson() rather than as an int.
        parameters.SetRatio(GetObjects().cson());
    }
    public void SetStyle()
    {
        parameters.SetMaxCount(ReadIntValue());
    }
}
