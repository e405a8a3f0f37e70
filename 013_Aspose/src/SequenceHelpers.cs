/*
 * An empty static helper class marked with HelperAttribute.
 */
using System.Xml.Serialization;

[HelperAttribute]
internal static class SequenceHelpers
{
}
