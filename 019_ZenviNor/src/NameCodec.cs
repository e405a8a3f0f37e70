/*
 * Fills a new NamedTag with a label read from the reader's header behind a ushort length prefix,
 * returning false for a null reader, a wrong element type, a missing header or any exception.
 */
using System;
using ZenviNor.Cad.Bitmap;
using ZenviNor.Common;
using ZenviNor.Export;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Database;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.Interfaces;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;
using ZenviNor.FileFormats.Cad.CadObjects.MultiLeader;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.Dwg.Classes;
using ZenviNor.FileFormats.Cad.Dwg.Data;
using ZenviNor.FileFormats.Cad.Dwg.Dbx;
using ZenviNor.FileFormats.Dxf.Sections.ObjectSection;
using ZenviNor.ImageOptions;
using ZenviNor.Internal;
using ZenviNor.MathClasses;
using ZenviNor.Sources;
using Aspose.Cad.FileFormats.Cad.Dwg.Dbx.Data;

internal sealed class NameCodec : CodecBase4
{
	internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
	{
		return new NamedTag();
	}

	internal override bool ReadEntity(IRenderState2 dbxReaderV, StyledElement dbObject)
	{
		if (dbxReaderV == null)
		{
			return false;
		}
		NamedTag dbObjectT = dbObject as NamedTag;
		if (dbObjectT == null)
		{
			return false;
		}
		if (dbxReaderV.GetHeader() == null)
		{
			return false;
		}
		try
		{
			// Unlike HandleReferenceCodec there is no one-byte prefix with 254/255 markers, so the
			// length always lies in 0..65535, and a length of 0 still goes through
			// __n99177367999931d0f6fa4d5b and SetLabel.
			ushort length = dbxReaderV.GetHeader().__ne47e66a6f7150fdbfe6edd70();
			dbObjectT.SetLabel(dbxReaderV.GetHeader().__n99177367999931d0f6fa4d5b((int)length));
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}
}
