/*
 * Reads and writes a raster image entity and links it to its image definition and reactor by
 * handle. HasExtendedData reads in the order that HasExtraData writes: a leading integer
 * (discarded on read, written as 0), insertion point, U and V vectors, image size, display flags,
 * clipping bit, brightness, contrast, fade, then the clip boundary. The boundary is two corners
 * when its type is 1 and a counted vertex list otherwise. HasClipBoundary and WriteClipBoundary do
 * nothing here and give subclasses a slot between fade and the boundary type.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class RasterImageEntity : CadEntityHandler2
{
	private CadRasterImage rasterImage;

	public RasterImageEntity(CadRasterImage image, AcDbObjectType objectType, DimensionData data)
		: base(image, objectType, data)
	{
		rasterImage = image;
	}

	public override bool HasExtendedData()
	{
		ReadInt();
		rasterImage.InsertionPoint = new Cad3DPoint();
		Read3DPointInto(rasterImage.InsertionPoint);
		rasterImage.UVector = new Cad3DPoint();
		Read3DPointInto(rasterImage.UVector);
		rasterImage.VVector = new Cad3DPoint();
		Read3DPointInto(rasterImage.VVector);
		Cad2DPoint imageSize = new Cad2DPoint();
		ReadPoint2DInto(imageSize);
		rasterImage.ImageSizeU = imageSize.X;
		rasterImage.ImageSizeV = imageSize.Y;
		rasterImage.DisplayFlags = ReadShort();
		// A single bit maps to clipping state 1 or 0, and on write any nonzero state writes true.
		rasterImage.ClippingState = ((!ReadBit()) ? ((short)0) : ((short)1));
		rasterImage.ImageBrightness = ReadByteValue();
		rasterImage.ImageContrast = ReadByteValue();
		rasterImage.Fade = ReadByteValue();
		// The result is discarded, and the call only gives subclasses a point to read extra
		// fields.
		HasClipBoundary();
		rasterImage.ClippingBoundaryType = ReadShort();
		// Type 1 reads exactly two corners, and any other type reads a count followed by that many
		// vertices. Both branches append to whatever the list already holds.
		if (rasterImage.ClippingBoundaryType == 1)
		{
			Cad2DPoint firstCorner = new Cad2DPoint();
			ReadPoint2DInto(firstCorner);
			rasterImage.ClipBoundaryVertexList.Add(firstCorner);
			Cad2DPoint secondCorner = new Cad2DPoint();
			ReadPoint2DInto(secondCorner);
			rasterImage.ClipBoundaryVertexList.Add(secondCorner);
		}
		else
		{
			int vertexCount = ReadInt();
			for (int i = 0; i < vertexCount; i++)
			{
				Cad2DPoint vertex = new Cad2DPoint();
				ReadPoint2DInto(vertex);
				rasterImage.ClipBoundaryVertexList.Add(vertex);
			}
		}
		return true;
	}

	/// <summary>
	/// Writing the rectangle form writes vertices 0 and 1, or vertex 0 twice when the list holds
	/// one point; the list is not changed.
	/// </summary>
	protected override bool HasExtraData(BitWriter5 writer)
	{
		reader.WriteInteger(0);
		reader.WritePoint3D(rasterImage.InsertionPoint);
		reader.WritePoint3D(rasterImage.UVector);
		reader.WritePoint3D(rasterImage.VVector);
		reader.WriteReal(rasterImage.ImageSizeU);
		reader.WriteReal(rasterImage.ImageSizeV);
		reader.WriteSmallInt(rasterImage.DisplayFlags);
		CadObjectWriter objectWriter = reader;
		int clipping;
		if (rasterImage.ClippingState != 0)
		{
			clipping = 1;
		}
		else
		{
			clipping = 0;
		}
		objectWriter.WriteFlag(clipping != 0);
		reader.WriteByte((byte)rasterImage.ImageBrightness);
		reader.WriteByte((byte)rasterImage.ImageContrast);
		reader.WriteByte((byte)rasterImage.Fade);
		WriteClipBoundary(false);
		reader.WriteSmallInt(rasterImage.ClippingBoundaryType);
		if (rasterImage.ClippingBoundaryType == 1)
		{
			// The rectangle form needs at least one vertex in the list.
			Cad2DPoint firstCorner = rasterImage.ClipBoundaryVertexList[0];
			reader.WritePoint2DCoords(firstCorner);
			Cad2DPoint secondCorner = rasterImage.ClipBoundaryVertexList.Count > 1
				? rasterImage.ClipBoundaryVertexList[1] : firstCorner;
			reader.WritePoint2DCoords(secondCorner);
		}
		else
		{
			int count = rasterImage.ClipBoundaryVertexList.Count;
			// For a non-rectangle type, the count written always equals the vertices that follow,
			// so it stays consistent with the read branch.
			reader.WriteInteger(count);
			foreach (Cad2DPoint clipBoundaryVertex in rasterImage.ClipBoundaryVertexList)
			{
				reader.WritePoint2DCoords(clipBoundaryVertex);
			}
		}
		return true;
	}

	protected virtual bool HasClipBoundary()
	{
		return false;
	}

	protected virtual void WriteClipBoundary(bool hasClipBoundary)
	{
	}

	public override void ReadExtraData(EntityCollection entities)
	{
		base.ReadExtraData(entities);
		foreach (HandleEntry item in GetReferences())
		{
			// Code-5 references are tried as image definitions and code-3 references as reactors,
			// and all other codes are ignored.
			if (item.GetCode() == 5)
			{
				// The stored handle is used as is, without ComputeRelativeHandle.
				RasterImageDefinitionObject imageDefinition = entities.FindByHandle(item.GetHandle()) as RasterImageDefinitionObject;
				if (imageDefinition != null)
				{
					rasterImage.ImageDefReference = imageDefinition.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
				}
				continue;
			}
			if (item.GetCode() != 3)
			{
				continue;
			}
			RasterImageDefReactorHandler reactor = entities.FindByHandle(item.GetHandle()) as RasterImageDefReactorHandler;
			if (reactor != null)
			{
				rasterImage.ImageDefReactorReference = reactor.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
				// The first reactor found ends the loop, so later entries, including code-5 ones,
				// are not examined.
				break;
			}
		}
	}

	internal override string ReadText()
	{
		return ReadLabel();
	}

	internal override void WriteText(string text)
	{
		WriteLabel(text);
	}
}
