/*
 * Class with a public empty constructor and a private delegate that returns SizeF.
 */
using Aspose.PSD;

#pragma warning disable 108

internal sealed class TextLayoutHelper
{
    public TextLayoutHelper()
    {
    }

    private delegate SizeF SizeProvider();
}

#pragma warning restore 108
