/*
 * Adds nothing to TextExtractorBase; all behaviour is inherited.
 */
#nullable disable

internal sealed class UnsupportedFormatter : TextExtractorBase
{
}
