/*
 * Reads a length-prefixed value from the header of an IRenderState2 into a new TextHolder2, then
 * attaches that holder to the element on top of the reader's stack. The factory method supplies
 * the TextHolder2 that ReadEntity fills and ProcessEntity attaches; both report problems by
 * returning false.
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

internal sealed class HandleReferenceCodec : CodecBase4
{
	internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
	{
		return new TextHolder2();
	}

	internal override bool ReadEntity(IRenderState2 dbxReaderV, StyledElement dbObject)
	{
		if (dbxReaderV == null)
		{
			return false;
		}
		TextHolder2 dbObjectT = dbObject as TextHolder2;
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
			int lines = dbxReaderV.GetHeader().__n58bdc1ade8140a15f907e032(1)[0];
			// The first byte is itself the count unless it is 255 or 254, which switch to a longer
			// count from __nb8657ea6b4170abd9ef9976c or __ne47e66a6f7150fdbfe6edd70; a byte of 12
			// reads 12, while 254 followed by 300 reads 300.
			if (lines == 255)
			{
				lines = dbxReaderV.GetHeader().__nb8657ea6b4170abd9ef9976c();
			}
			else if (lines == 254)
			{
				lines = dbxReaderV.GetHeader().__ne47e66a6f7150fdbfe6edd70();
			}
			dbObjectT.SetText(dbxReaderV.GetHeader().__n99177367999931d0f6fa4d5b(lines));
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	internal override bool ProcessEntity(IRenderState2 dbxReaderV, StyledElement dbObject)
	{
		if (dbxReaderV == null)
		{
			return false;
		}
		TextHolder2 dbObjectT = dbObject as TextHolder2;
		if (dbObjectT != null)
		{
			// With an empty stack the holder is attached nowhere yet true is still returned; only
			// a non-TextHolder2 element yields false.
			if (dbxReaderV.GetStack().Count > 0)
			{
				dbxReaderV.GetStack().Peek().emkw().awnv(dbObjectT);
			}
			return true;
		}
		return false;
	}
}
