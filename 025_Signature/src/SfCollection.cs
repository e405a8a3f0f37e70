/*
 * A collection of SignatureSettings items with no added behaviour.
 */
using System.Collections.ObjectModel;

internal sealed class SfCollection : Collection<SignatureSettings>
{
}
