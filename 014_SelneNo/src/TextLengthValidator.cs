/// <summary>
/// Keeps separate running length totals for short texts (limit 10) and long texts (limit 40) across
/// calls, warning with the limit once a total would pass it. Null or empty texts, and any call
/// while the router is enabled, are not counted. After a warning the length is still added, so 6
/// then 5 short characters warn once and later short texts keep warning.
/// </summary>
internal sealed class TextLengthValidator : TextValidatorBase
{
    private int shortTextLength;
    private int longTextLength;
    private readonly BufferRouter router;

    public TextLengthValidator(BufferRouter router)
    {
        this.router = router;
    }

    public void CheckShortText(string text)
    {
        if (router.IsEnabled())
        {
            return;
        }

        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        if (shortTextLength + text.Length > 10)
        {
            WarningReporter.Report(ErrorDescriptors.ErrorInvalidData, new object[] { 10 });
        }

        shortTextLength += text.Length;
    }

    public void CheckLongText(string text)
    {
        if (router.IsEnabled())
        {
            return;
        }

        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        if (longTextLength + text.Length > 40)
        {
            WarningReporter.Report(ErrorDescriptors.ErrorTextTooLong, new object[] { 40 });
        }

        longTextLength += text.Length;
    }
}
