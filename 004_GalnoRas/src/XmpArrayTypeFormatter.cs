/*
 * Maps the three XmpArrayType values to the RDF container names rdf:Seq, rdf:Bag and rdf:Alt, and
 * throws InvalidOperationException for any other value.
 */
using System;
using GalnoRas.Metadata.Standards.Xmp;

internal static class XmpArrayTypeFormatter
{
	public static string GetArrayTypeName(XmpArrayType arrayType)
	{
		switch (arrayType)
		{
		case XmpArrayType.Ordered:
			return "rdf:Seq";
		case XmpArrayType.Unordered:
			return "rdf:Bag";
		case XmpArrayType.Alternative:
			return "rdf:Alt";
		default:
		{
			InvalidOperationException ex = new InvalidOperationException("Invalid array type");
			throw ex;
		}
		}
	}
}
