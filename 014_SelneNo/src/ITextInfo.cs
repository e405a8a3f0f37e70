/*
 * Pairs a text value with the Encoding that goes with it.
 */
using System.Text;

internal interface ITextInfo
{
    string GetText();
    Encoding GetEncoding();
}
