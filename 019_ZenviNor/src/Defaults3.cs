/*
 * Holds Name and Label, two static strings read from one resource key.
 */
using System.Text;


internal sealed class Defaults3
{
    internal static readonly string Name = ResourceStrings2.GetString(-923327130);

    internal static readonly string Label = ResourceStrings2.GetString(-923327130);
}
