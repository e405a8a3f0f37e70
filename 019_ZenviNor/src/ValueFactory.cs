/*
 * Builds a ColorLut for kind 3 or a LookupTableInterpolator for kind 4; other kinds throw
 * NotSupportedException.
 */
using System;

internal sealed class ValueFactory
{
	public static ColorLut Create(byte kind, byte value1, byte value2, byte value3)
{
switch (kind)
{
case 3:
return new ColorLut(kind, value1, value2, value3);
    case 4:
return new LookupTableInterpolator(kind, value1, value2, value3);}
    throw new NotSupportedException(ResourceStrings2.GetString(-923705235));}
}
