/*
 * Passes the name "Reference", flag true, TextSymbol014 and an array of TextSymbol014, 020 and 021
 * to NamedFormat.
 */
using ZenbeMex;
using ZenbeMex.LowCode;
using ZenbeMex.XAttr;
using ZenbeMex.Tables;
internal sealed class StandardFormatDescriptor2 : NamedFormat 
{
	internal StandardFormatDescriptor2()
	: 
	base("Reference", true, Value2.TextSymbol014, ArrayBuilder.alaj(new Value2[] { Value2.TextSymbol014, Value2.TextSymbol020, Value2.TextSymbol021
	})) 
	{
	}
} 
