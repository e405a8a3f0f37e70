/*
 * Holds four coefficients, a kind and optional start and end offsets, and uses them to configure
 * scaling on a document body. IndexOf or the setters fill the fields, Accept picks one of three
 * body calls from them, and ToString writes them back as text. An offset of -1 means unset, and
 * offsets are read from text only when the kind is Isotropic.
 */
using System;
using System.Text;

internal sealed class PatternDescriptor : NumericFormatBase
{
    /// <summary>
    /// Kind starts as Anisotropic, and coefficients stay null until they are parsed or set.
    /// </summary>
    public PatternDescriptor()
    {
        this.ResetKind();
    }

    private void ResetKind()
    {
        this.kind = CadEnumType.Anisotropic;
    }

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922800727);
    }

    public float[] GetCoefficients()
    {
        return this.coefficients;
    }

    /// <summary>
    /// Stores the caller's array itself, so later changes to that array show through.
    /// </summary>
    public void SetCoefficients(float[] value)
    {
        this.coefficients = value;
    }

    public CadEnumType GetKind()
    {
        return this.kind;
    }

    public void SetKind(CadEnumType value)
    {
        this.kind = value;
    }

    public float GetStartOffset()
    {
        return this.startOffset;
    }

    public void SetStartOffset(float value)
    {
        this.startOffset = value;
    }

    public float GetEndOffset()
    {
        return this.endOffset;
    }

    public void SetEndOffset(float value)
    {
        this.endOffset = value;
    }

    /// <summary>
    /// Skips the first two characters and always returns 0. Text of two characters or fewer leaves
    /// every field unchanged. Otherwise it reads exactly four floats, then an optional kind code,
    /// and then a start and end offset only for Isotropic.
    /// </summary>
    public override int IndexOf(string text)
    {
        if (text.Length > 2)
        {
            StringTokenizer tokenizer = new StringTokenizer(text.Substring(2), ResourceStrings2.GetString(-922801540));
            this.coefficients = new float[4];
            for (int i = 0; i < 4; i++)
            {
                this.coefficients[i] = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
            }
            if (tokenizer.HasMoreTokens())
            {
                this.kind = EnumCodeMap.FromCode(int.Parse(tokenizer.NextToken()));
            }
            if (tokenizer.HasMoreTokens() && this.kind.Equals(CadEnumType.Isotropic))
            {
                this.startOffset = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
                this.endOffset = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
            }
        }
        return 0;
    }

    /// <summary>
    /// Null coefficients turn scaling off. Isotropic also passes the offsets, and any other kind,
    /// the default Anisotropic included, uses SetScaling without them.
    /// </summary>
    public override void Accept(IDocumentState state)
    {
        if (this.coefficients == null)
        {
            state.GetBody().SetScalingEnabled(false);
            return;
        }
        if (this.kind.Equals(CadEnumType.Isotropic))
        {
            state.GetBody().SetIsotropicScaling(new FilterSettings(this.coefficients, this.kind, this.startOffset, this.endOffset));
            return;
        }
        state.GetBody().SetScaling(new FilterSettings(this.coefficients, this.kind));
    }

    /// <summary>
    /// Builds the name string, the comma-separated coefficients, a comma and the kind's integer,
    /// then both offsets if startOffset is not -1, and finally a semicolon. For example,
    /// coefficients c0 to c3 with kind k give name + c0,c1,c2,c3,k;.
    /// </summary>
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder(ResourceStrings2.GetString(-922800727));
        if (this.coefficients != null)
        {
            foreach (float num in this.coefficients)
            {
                stringBuilder.Append(this.FormatSingle(num, null));
                stringBuilder.Append(',');
            }
            stringBuilder.Remove(stringBuilder.Length - 1, 1);
            stringBuilder.Append(',');
            stringBuilder.Append((int)this.kind);
            if (this.startOffset != -1f)
            {
                stringBuilder.Append(',');
                stringBuilder.Append(this.FormatSingle(this.startOffset, null));
                stringBuilder.Append(',');
                stringBuilder.Append(this.FormatSingle(this.endOffset, null));
            }
        }
        stringBuilder.Append(';');
        return stringBuilder.ToString();
    }

    private float[] coefficients;

    private CadEnumType kind;

    /// <summary>
    /// -1 is the unset sentinel. ToString tests only startOffset before writing both offsets.
    /// </summary>
    private float startOffset = -1f;

    private float endOffset = -1f;
}
