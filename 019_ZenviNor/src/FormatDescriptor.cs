/*
 * Describes a constant property of kind CssProperty.SpeakHeader. Its keyword comes from
 * ResourceStrings2, and its default is StyleCatalog.Primitives2.DefaultValue. Its lookup table
 * maps two resource strings to the default and alternate values.
 */
using ZenviNor.Blip;
using ZenviNor.Exceptions;
using ZenviNor.FileFormats.Dwg;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.FileFormats.Ps.Decode;
using ZenviNor.FileFormats.Jpg.Segments.JpegMarkers;
using ZenviNor.FileFormats.Wmf.Schema;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Dwg.Objects.DataTypes;
using ZenviNor.Internal.Ionic.Zlib;
using ZenviNor.FileFormats.Dwg.DwgObjects.ExtendedData;
using ZenviNor.FileFormats.Dwg.DwgObjects;
using ZenviNor.CADApp;
using ZenviNor.FileFormats.Dwg;
using ZenviNor.PngJpegMultilayer;
using ZenviNor.Extensions;
using Point = ZenviNor.NonSerializableTypes.Point;
using ZenviNor.Interface;
using pdf = ZenviNor.FileFormats.Pdf;
using ZenviNor.FileFormats.Cdr.Types.Enums;


internal sealed class FormatDescriptor : NamedValueReader2
{
	/// <summary>
	/// Filled once by the static constructor and returned directly from GetLookupTable. Every
	/// instance therefore shares the same two entries, and a change made through one is seen by
	/// all.
	/// </summary>
	private static Registry2<CodedValue> lookupTable;
	static FormatDescriptor()
    {
		lookupTable = new Registry2<CodedValue>();
		lookupTable.Register(ResourceStrings2.GetString(-923520181), StyleCatalog.Primitives2.DefaultValue);
        lookupTable.Register(ResourceStrings2.GetString(-923524335), StyleCatalog.Primitives2.AlternateValue);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923512895);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.SpeakHeader;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return true;
    }

    /// <summary>
    /// Matches the value registered for the first keyword in the static constructor.
    /// </summary>
    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.DefaultValue;
    }

	public override Registry2<CodedValue> GetLookupTable()
	{
		return lookupTable;
	}
}
