using System;

/// <summary>
/// Checks barcode sign options against a length range and an optional digits-only rule. A bound of
/// zero or less is not checked.
/// </summary>
internal sealed class BarcodeValidator
{
    private int length;
    private int maxLength;
    private bool isExact;
    private bool digitsOnly;

    public BarcodeValidator(int minLength, int maxLength, bool containsOnly)
    {
        SetLength(minLength);
        SetMaxLength(maxLength);
        // When the minimum and maximum are equal, Validate uses a single exact-length check and
        // skips the separate minimum and maximum checks.
        SetIsExact(minLength == maxLength);
        SetDigitsOnly(containsOnly);
    }

    /// <summary>
    /// Gets the minimum length of barcode text
    /// </summary>
    /// <returns></returns>
    public int Length()
    {
        return this.length;
    }

    private void SetLength(int value)
    {
        this.length = value;
    }

    /// <summary>
    /// Gets the maximum length of barcode text
    /// </summary>
    /// <returns></returns>
    public int MaxLength()
    {
        return this.maxLength;
    }

    private void SetMaxLength(int value)
    {
        this.maxLength = value;
    }

    /// <summary>
    /// Gets value which indicates that barcode text must be exactly length of the <c>Length</c> value.
    /// </summary>
    /// <returns></returns>
    public bool IsExact()
    {
        return isExact;
    }

    private void SetIsExact(bool value)
    {
        this.isExact = value;
    }

    /// <summary>
    /// Gets value which indicates that barcode text may contains only digits
    /// </summary>
    /// <returns></returns>
    public bool DigitsOnly()
    {
        return digitsOnly;
    }

    private void SetDigitsOnly(bool value)
    {
        this.digitsOnly = value;
    }

    private static bool IsDigitsOnly(string value)
    {
        // An empty string yields true.
        bool flag = true;

        foreach (char c in value)
        {
            // char.IsDigit accepts any Unicode decimal digit, not only ASCII '0' to '9'.
            if (!char.IsDigit(c))
            {
                flag = false;
                break;
            }
        }

        return flag;
    }

    public void Validate(GalnoRas.Signature.Options.BarcodeSignOptions signOptions)
    {
        // This is checked before TypeName is read, because every later error message carries
        // TypeName.
        if (signOptions.EncodeType == null)
        {
            ErrorReporter2.Raise("GALNORAS.SIGNATURE.BARCODE.VALIDATION.NOENCODETYPE", Array.Empty<object>());
        }

        // check for empty text, if so throw the corresponding validation exception
        string typeName = signOptions.EncodeType.TypeName;
        if (string.IsNullOrEmpty(signOptions.Text))
        {
            ErrorReporter2.Raise("GALNORAS.SIGNATURE.BARCODE.VALIDATION.ERROR.NOTEXT", new object[] { typeName });
        }

        // if we have to check the EXACT size we check. and we have to skip length checking
        if (IsExact())
        {
            // If both bounds are 0, isExact is true but this test is skipped, so text of any
            // length passes.
            if (this.Length() > 0 && signOptions.Text.Length != this.Length())
            {
                ErrorReporter2.Raise(
                    "GALNORAS.SIGNATURE.BARCODE.VALIDATION.ERROR.EXACTSIZE", new object[] { typeName, this.Length() });
            }
        } 
        else
        {
            // check the minimum length only if a minimum length is defined
            if (this.Length() > 0 && signOptions.Text.Length < this.Length())
            {
                ErrorReporter2.Raise(
                    "GALNORAS.SIGNATURE.BARCODE.VALIDATION.ERROR.LESSSIZE", new object[] { typeName, this.Length() });
            }

            // check the maximum length only if a maximum length is defined
            if (this.MaxLength() > 0 && signOptions.Text.Length > this.MaxLength())
            {
                ErrorReporter2.Raise(
                    "GALNORAS.SIGNATURE.BARCODE.VALIDATION.ERROR.MORESIZE", new object[] { typeName, this.MaxLength() });
            }
        }

        // check if we need check the text for digits-only
        if (DigitsOnly() && !IsDigitsOnly(signOptions.Text))
        {
            ErrorReporter2.Raise("GALNORAS.SIGNATURE.BARCODE.VALIDATION.ERROR.DIGITSONLY", new object[] { typeName });
        }
    }
}
