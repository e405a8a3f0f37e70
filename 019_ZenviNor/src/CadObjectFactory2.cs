/*
 * Maps names to entity codes, and codes to new writer objects. A caller looks up a name in
 * KindByName, then passes the resulting code to CreateCadObject. That method returns a fresh
 * instance for each of the eight mapped codes.
 */
using System.Collections.Generic;
using System.Text;

internal static class CadObjectFactory2
{
	/// <summary>
	/// Keys are resource strings resolved once, when the static dictionary is initialized; if two
	/// resolved names were equal, Add would throw and the type initializer would fail.
	/// </summary>
	public static readonly System.Collections.Generic.Dictionary<string, EntityCode> KindByName = new System.Collections.Generic.Dictionary<string, EntityCode>()
	{
		{ ResourceStrings2.GetString(-923298862), EntityCode.EntryTable },
		{ ResourceStrings2.GetString(-923298907), EntityCode.VertexTripleRecord },
		{ ResourceStrings2.GetString(-923298904), EntityCode.ImageDataReader },
		{ ResourceStrings2.GetString(-923298885), EntityCode.SectionTable },
		{ ResourceStrings2.GetString(-923298930), EntityCode.BinaryIndexSection },
		{ ResourceStrings2.GetString(-923298927), EntityCode.ElementRecord },
		{ ResourceStrings2.GetString(-923298972), EntityCode.CadObjectHeader },
		{ ResourceStrings2.GetString(-923298953), EntityCode.DelimitedValueWriter }
	};
	public static AppInfoWriterBase CreateCadObject(EntityCode code)
	{
		// Every call builds a new object, so callers never share state through a returned
		// instance.
		switch (code)
		{
			case EntityCode.EntryTable:
			{
				return new EntryTable();
			}
			case EntityCode.VertexTripleRecord:
			{
				return new VertexTripleRecord();
			}
			case EntityCode.ImageDataReader:
			{
				return new ImageDataReader2();
			}
			case EntityCode.CadObjectHeader:
			{
				return new CadObjectHeader();
			}
			case EntityCode.SectionTable:
			{
				return new SectionTable();
			}
			case EntityCode.BinaryIndexSection:
			{
				return new BinaryIndexSection();
			}
			case EntityCode.ElementRecord:
			{
				return new ElementRecord();
			}
			case EntityCode.DelimitedValueWriter:
			{
				return new DelimitedValueWriter();
			}
			// An unmapped code returns null instead of throwing, so callers must check the result.
			default:
			{
				return null;
			}
		}
	}
}
