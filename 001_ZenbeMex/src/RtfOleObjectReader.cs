/*
 * Reads an RTF object group into a Shape. `ReadObject` takes the current keyword as the
 * destination, and `ReadProperties` loops over the keywords that follow. Data keywords feed
 * `ReadData`, which either stores a source name or loads bytes through `ReadBinaryData`. The class
 * id and class name collected there decide the ProgId. `SkipResult` then walks the remainder,
 * warning when image keywords are dropped. Binary payloads are looked up by an id key in a context
 * table and deduplicated through a hash-keyed cache owned by the context.
 */
using System;
using System.Drawing;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Saving;

internal static class RtfOleObjectReader
{
	internal static void ReadObject(X0a context, CompositeNode parent, Shape shape)
	{
		context.hb(null);
		V0a reader = context.nb();
		string text = reader.z();
		RtfOleObjectReader.ReadProperties(context, shape, text);
		RtfOleObjectReader.SkipResult(context, shape, text);
		// A shape the reading already placed as a direct child of `parent` is not added a second
		// time.
		if (parent == null || !parent.GetChildNodes(NodeType.Any, false).Contains(shape))
		{
			context.cb(parent, shape);
		}
	}

	internal static void ReadProperties(X0a context, Shape shape, string destination)
	{
		ReadProperties(context, shape, destination, false);
	}

	internal static void ReadProperties(X0a context, Shape shape, string destination, bool isImage)
	{
		V0a reader = context.nb();
		string className = null;
		string classId = null;
		while (reader.r())
		{
			string keyword = reader.z();
			// The keyword handled here yields `classId`. That is the Clsid string when OLE data is
			// read, and null otherwise.
			if (keyword == iEb.i(-612898544))
			{
				classId = ReadData(context, shape, destination, isImage);
			}
			else if (keyword == iEb.i(-612396105))
			{
				className = reader.B();
			}
			else if (keyword == iEb.i(-612923113) || keyword == iEb.i(-612944724) || keyword == iEb.i(-612898478) || keyword == iEb.i(-612396138) || keyword == iEb.i(-612476724) || keyword == iEb.i(-612396124) || keyword == iEb.i(-612939285) || keyword == iEb.i(-612396156) || keyword == iEb.i(-613124211))
			{
				context.la(WarningType.MajorFormattingLoss, false, destination);
			}
			else
			{
				context.na(destination, reader.z());
			}
		}
		SetProgId(shape, destination, classId, className);
	}

	private static string ReadData(X0a context, Shape shape, string destination, bool isImage)
	{
		V0a reader = context.nb();
		string value = reader.B();
		string result = null;
		// Values starting with `\s`, `\bin` or `\objdata` are kept as source names. For
		// `\objdata`, both OleFormat and ImageData are set, since it ends with "data". For
		// `\objdatasubset`, only OleFormat is set.
		if (value.StartsWith("\\s", StringComparison.Ordinal) || value.StartsWith("\\bin", StringComparison.Ordinal) || value.StartsWith("\\objdata", StringComparison.Ordinal))
		{
			if (destination == "\\objdata" || destination == "\\objdatasubset")
			{
				shape.OleFormat.SourceFullName = TYa.V(value);
			}
			if (destination.EndsWith("data", StringComparison.Ordinal))
			{
				shape.ImageData.SourceFullName = TYa.V(value);
			}
		}
		else if (destination == "\\objdata" || destination == "\\objdatasubset")
		{
			result = ReadOleData(context, value, shape);
		}
		else if (destination.EndsWith("data", StringComparison.Ordinal))
		{
			// The `isImage` flag picks where the bytes go: `ed()` or ImageData.
			if (ReadBinaryData(context) is byte[] array)
			{
				if (isImage)
				{
					shape.ed().L71RIa(array);
				}
				else
				{
					shape.ImageData.h(array);
				}
			}
		}
		return result;
	}

	private static void SetProgId(Shape shape, string destination, string classId, string className)
	{
		if (!IsProgIdFixed(shape, destination))
		{
			// `classId` wins unless it fails `VO.d` or equals "Package". So `classId` "Package"
			// with `className` "X" uses "X".
			string text = (VO.d(classId) && classId != "Package") ? classId : className;
			if (VO.d(text))
			{
				shape.OleFormat.ProgId = JYa.x(text);
			}
		}
	}

	private static bool IsProgIdFixed(Shape shape, string destination)
	{
		// The ProgId is kept when OleFormat is null, when the ProgId already passes `VO.d`, or
		// when the destination is not an `objdata` one.
		return shape.OleFormat == null || VO.d(shape.OleFormat.ProgId) || (destination != "\\objdata" && destination != "\\objdatasubset");
	}

	private static string ReadOleData(X0a context, string value, Shape shape)
	{
		// When no bytes are found, the value becomes the image source name and null is returned,
		// leaving `classId` unset.
		if (ReadBinaryData(context) is not byte[] buffer)
		{
			shape.ImageData.SourceFullName = TYa.V(value);
			return null;
		}
		MemoryStream input = new MemoryStream(buffer);
		HO storage = new HO(input);
		w3a header = TYa.g(storage.z());
		OleFormat oleFormat = shape.OleFormat;
		oleFormat.l(CreateOleData(context, header, storage, value));
		// A header name that passes `VO.d` overrides any ProgId set by `CreateOleData`.
		if (header != null && VO.d(header.h()))
		{
			oleFormat.ProgId = header.h();
		}
		return oleFormat.Clsid.ToString();
	}

	private static aca CreateOleData(X0a context, w3a header, HO storage, string value)
	{
		// Unless `TYa.n` matches the fixed `iEb` value, the storage is kept whole as `bca`. Only
		// "Package" objects, including those with no header, also end up as `bca`. Any other
		// ProgId wraps the "\1Ole" stream in `dca`.
		if (TYa.n(context, value) != iEb.i(-613359257))
		{
			return new bca(storage.z());
		}
		string progId;
		if (header == null)
		{
			progId = "Package";
		}
		else if (VO.d(header.h()) && header.h().EndsWith(iEb.i(-612396269), StringComparison.Ordinal))
		{
			progId = JYa.u(header.h());
		}
		else
		{
			progId = JYa.v(header.k().ToString());
		}
		if (progId != "Package")
		{
			return new dca((Stream)storage.z().h("\\1Ole"), progId, value);
		}
		return new bca(storage.z());
	}

	private static void SkipResult(X0a context, Shape shape, string destination)
	{
		V0a reader = context.nb();
		while (reader.d(destination))
		{
			// When `context.Ia` accepts the shape's `kd()`, no keyword is read on that pass.
			if (context.Ia(shape.kd()))
			{
				continue;
			}
			string text = reader.z();
			// Non-image keywords are passed to `Lua1RIg`. `\wmetafile`, `\pngblip` and `\jpegblip`
			// raise a DataLoss warning instead.
			if (text != "\\wmetafile" && text != "\\pngblip" && text != "\\jpegblip")
			{
				reader.Lua1RIg();
				continue;
			}
			context.la(WarningType.DataLoss, true, "the image");
		}
	}

	private static byte[] ReadBinaryData(X0a context)
	{
		V0a reader = context.nb();
		// Every '0' is removed, not only leading ones. For example, "1020" becomes the key "id12".
		string key = reader.B().Replace("0", string.Empty);
		key = string.Format("id{0}", key);
		u2a entry = context.mb().d(key);
		if (entry == null)
		{
			return null;
		}
		byte[] array = PrepareImageBytes(context, entry.f());
		// On a cache hit the cached array is returned instead of the new one, so identical
		// payloads share one array.
		Ve hash = Pg.f(array);
		Xe<byte[]> cache = context.Wb();
		byte[] array2 = cache[hash];
		if (array2 == null)
		{
			array2 = array;
			cache.p(hash, array2);
		}
		return array2;
	}

	private static byte[] PrepareImageBytes(X0a context, MemoryStream stream)
	{
		hr image = new hr(stream, new xeb(context.sc().WarningCallback), context.lb().vakp4t7mrajd5nwq2uqljxjc9uatfalc1RIla());
		// When `p()` is false, the raw bytes are returned. Otherwise the image is rendered to EMF
		// at the size given by `fa()` and `ea()`, and the bytes come from `lo.f`.
		if (!image.p())
		{
			return stream.ToArray();
		}
		using MemoryStream memoryStream = new MemoryStream();
		Vt vt = image.n();
		SizeF pointF = new SizeF((float)image.fa(), (float)image.ea());
		ImageSaveOptions imageSaveOptions = new ImageSaveOptions(SaveFormat.Emf);
		imageSaveOptions.u((eEb)1);
		imageSaveOptions.UseGdiEmfRenderer = false;
		wTa.e(vt, pointF, memoryStream, imageSaveOptions, context.lb().vakp4t7mrajd5nwq2uqljxjc9uatfalc1RIma().g());
		return lo.f(memoryStream);
	}
}
