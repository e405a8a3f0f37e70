/// <summary>
/// Holds two optional float values read from a setting string, applies them to a document body as
/// centimetre lengths converted to points, and writes them back out as text. IndexOf fills the
/// fields from the input, or sets ApplyDefaults when the input is too short to hold values. Accept
/// then pushes the default values first and the stored values after them. ToString prints only the
/// values that are set.
/// </summary>
internal sealed class PairedFloatSetting : NumericFormatBase
{
    public bool ApplyDefaults = false;
    /// <summary>
    /// -32770 lies outside the ranges that Accept and ToString test, so a value that was never
    /// parsed is neither applied nor printed.
    /// </summary>
    private float firstValue = -32770f;
    private float secondValue = -32770f;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        string result = ResourceStrings2.GetString(-922801547);
        return result;
    }

    public float GetFirstValue()
    {
        float firstValue = this.firstValue;
        return firstValue;
    }

    public void SetFirstValue(float value)
    {
        this.firstValue = value;
    }

    public float GetSecondValue()
    {
        float secondValue = this.secondValue;
        return secondValue;
    }

    public void SetSecondValue(float value)
    {
        this.secondValue = value;
    }

    public override int IndexOf(string jsonData)
    {
        if (jsonData.Length > 2)
        {
            // The first two characters are dropped before splitting, and the first two tokens
            // become the first and second value in that order.
            StringTokenizer tokenizer = new StringTokenizer(jsonData.Substring(2),
                ResourceStrings2.GetString(-922801540));
            this.firstValue = float.Parse(tokenizer.NextToken(),
                NumericFormatBase.DefaultFormat);
            this.secondValue = float.Parse(tokenizer.NextToken(),
                NumericFormatBase.DefaultFormat);
        }
        else
        {
            // Input of length 0 to 2 carries no numbers, so Accept is told to push the default
            // settings instead.
            this.ApplyDefaults = true;
        }

        return 0;
    }

    public override void Accept(IDocumentState param)
    {
        param.GetBody().__n64de87f539930c78364afc8f().
			__nf2cdd2621f6ada3db3251032(false);

        if (this.ApplyDefaults)
        {
            param.GetBody().__ncdbb183b23e27aaa5ce64a86().
				__ncce4630a744bc5338d82e51d(
                FontDefaults.DefaultSize, param.GetBody().
					__n7ba63688bfc1bef05a5d80a7());

            param.GetBody().__n64de87f539930c78364afc8f().
				__nf522c0c69f31cfc634c31601(1f);

            param.GetBody().__n64de87f539930c78364afc8f().
				__n05b7f68663c057c84d6dd395(0f);
        }

        // This runs after the default branch and calls the same body method, so a parsed second
        // value replaces the default size set above.
        if (this.secondValue > -32769f && this.secondValue < 32768f)
        {
            float num = LayoutMath.CentimetersToPoints(this.secondValue);

            param.GetBody().__ncdbb183b23e27aaa5ce64a86().
				__ncce4630a744bc5338d82e51d(num,
                param.GetBody().
					__n7ba63688bfc1bef05a5d80a7());
        }

        if (this.firstValue > -32769f && this.firstValue < 32768f)
        {
            float num2 = LayoutMath.CentimetersToPoints(this.firstValue);

            param.GetBody().__n64de87f539930c78364afc8f().
				__n05b7f68663c057c84d6dd395(num2);
        }
    }

    public override string ToString()
    {
        System.Text.StringBuilder stringBuilder =
            new System.Text.StringBuilder(ResourceStrings2.GetString(-922801547));

        if (this.firstValue >= -32769f)
        {
            stringBuilder.Append(this.firstValue);
            stringBuilder.Append(',');
        }

        if (this.secondValue >= -32769f)
        {
            stringBuilder.Append(this.secondValue);
        }

        // When the first value is set but the second is not, the trailing comma is removed. For
        // example, with 2.5 and an unset value the output is the prefix plus "2.5;".
        if (stringBuilder[stringBuilder.Length - 1] == ',')
        {
            stringBuilder.Remove(stringBuilder.Length - 1, 1);
        }

        stringBuilder.Append(';');

        return stringBuilder.ToString();
    }
}
