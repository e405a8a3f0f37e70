/*
 * Adds UCS specifics to the table object. CollectReferences appends two reactor entries after the
 * base ones, first for the base UCS handle and then for the named UCS handle. ValidateExtras
 * writes the elevation, the orthographic view type and the orthographic type.
 */
using System;
using ZenviNor.FileFormats.Dwg;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.FileFormats.Ps.Decode;
using ZenviNor.FileFormats.Jpg.Segments.JpegMarkers;
using ZenviNor.FileFormats.Wmf.Schema;
using ZenviNor.FileFormats.Svg.Converters;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Dwg.Objects.DataTypes;
using ZenviNor.Internal.Ionic.Zlib;
using ZenviNor.FileFormats.Dwg.DwgObjects.ExtendedData;
using ZenviNor.CADApp;
using ZenviNor.FileFormats.Dwg;
using ZenviNor.PngJpegMultilayer;
using ZenviNor.Extensions;
using ZenviNor.FileFormats.Dwg.Objects;
using Point = ZenviNor.NonSerializableTypes.Point;
using ZenviNor.FileFormats.Dwg.Enums;
using ZenviNor.FileFormats.Cgm.Generators.ImageGenerator;


internal class UcsDataWriter : UcsTableObject
{
	public override void CollectReferences(ItemCollection12 a)
	{
		base.CollectReferences(a);
		if (!string.IsNullOrEmpty(UcsTable.BaseUCSHandle))
		{
            // The handle text is parsed as hexadecimal, so "1F" becomes 31, and text that is not
            // valid hex makes Convert.ToInt64 throw FormatException. Code 3 entries carry the
            // handle and the count from CountSignificantBytes.
            long baseUCSHandle = Convert.ToInt64(UcsTable.BaseUCSHandle, 16);
            HandleEntry baseEntry = new HandleEntry();
            baseEntry.SetCode(3);
            baseEntry.SetIndex(CountSignificantBytes(baseUCSHandle));
            baseEntry.SetHandle(baseUCSHandle);
            GetReactors().Add(baseEntry);
        }
		else
		{
			// A missing handle still adds an entry, with code 5 and no handle, so both slots are
			// always present in the same order.
			HandleEntry emptyBaseEntry = new HandleEntry();
			emptyBaseEntry.SetCode(5);
			GetReactors().Add(emptyBaseEntry);
		}

        if (!string.IsNullOrEmpty(UcsTable.NamedUCSHandle))
        {
            long namedUCSHandle = Convert.ToInt64(UcsTable.NamedUCSHandle, 16);
            HandleEntry namedEntry = new HandleEntry();
            namedEntry.SetCode(3);
            namedEntry.SetIndex(CountSignificantBytes(namedUCSHandle));
            namedEntry.SetHandle(namedUCSHandle);
            GetReactors().Add(namedEntry);
        }
        else
        {
            HandleEntry emptyNamedEntry = new HandleEntry();
            emptyNamedEntry.SetCode(5);
            GetReactors().Add(emptyNamedEntry);
        }
    }

    protected override void ValidateExtras()
    {
        WriteDouble(UcsTable.Elevation);
        WriteSmallInt(UcsTable.OrthographicViewType);
        // A null value is written as 0, so this field is always present.
        WriteSmallInt(UcsTable.OrthographicType ?? 0);
    }
}
