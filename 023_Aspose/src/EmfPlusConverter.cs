/*
 * Converts System.Drawing objects and the library's own pen, brush, image, format and font
 * wrappers into EMF+ record objects ready to be written. Pens take the deepest path: ConvertPen
 * fills a pen data record and calls ConvertBrush for the fill and the custom cap converters, which
 * in turn call ConvertPath and ConvertMatrix. Brushes are dispatched by runtime type through
 * GetBrushType, and texture brushes pass their image through ConvertImageToImageData. Image
 * payloads are saved as PNG and zero-padded to a four-byte multiple by PadToMultipleOfFour. The
 * class holds no state, so calls may come in any order.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using Brush = System.Drawing.Brush;

internal static class EmfPlusConverter
{
	/// <summary>
	/// Maps each point one for one into a new array. A null input gives null, and an empty input
	/// gives an empty array.
	/// </summary>
	internal static RationalPairEntry[] ConvertPoints(PointF[] points)
	{
		if (points == null)
		{
			return null;
		}
		RationalPairEntry[] array = new RationalPairEntry[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			array[i] = new RationalPairEntry(points[i]);
		}
		return array;
	}

	/// <summary>
	/// Builds the path record from the GDI+ point and type arrays. A null path yields null.
	/// </summary>
	internal static PathWrapper ConvertPath(GraphicsPath path)
	{
		if (path == null)
		{
			return null;
		}
		PathWrapper pathWrapper = new PathWrapper();
		// An empty path gets a zero count, empty point and type arrays, and a default value for
		// the field that holds the winding bit, so its fill mode is never recorded.
		if (path.PathData.Points.Length == 0)
		{
			pathWrapper.d(0u);
			pathWrapper.d(new RationalPairEntry[0]);
			pathWrapper.d(default(HUu));
			pathWrapper.v(new vUe[0]);
			return pathWrapper;
		}
		PointF[] pathPoints = path.PathPoints;
		byte[] pathTypes = path.PathTypes;
		pathWrapper.d((uint)pathPoints.Length);
		pathWrapper.d(ConvertPoints(pathPoints));
		// Each GDI+ point-type byte is wrapped separately, one per point, in the same order as the
		// points.
		vUe[] array = new vUe[pathTypes.Length];
		for (int i = 0; i < pathTypes.Length; i++)
		{
			vUe pointType = new vUe();
			pointType.d(pathTypes[i]);
			array[i] = pointType;
		}
		pathWrapper.v(array);
		// Winding fill is recorded by setting bit 13 (0x2000) of the value read back through ihz,
		// while alternate fill leaves that bit clear. For example, a value of 0 becomes 8192.
		if (path.FillMode == FillMode.Winding)
		{
			pathWrapper.d((HUu)SetBit((short)pathWrapper.ihz(), 13, set: true));
		}
		return pathWrapper;
	}

	/// <summary>
	/// The flags start with the dashed-line offset flag and gain one bit for each optional pen
	/// property the checks below find present. The data fields themselves are filled whether or not
	/// their flag is raised.
	/// </summary>
	internal static PenWrapper ConvertPen(PenHandle pen)
	{
		EntityRecord entityRecord = new EntityRecord();
		entityRecord.d(xUu.PenDataDashedLineOffset);
		BUe penData = new BUe();
		// The transform is stored only when it is not the identity, and no flag is raised for it
		// here.
		if (!pen.lgx().IsIdentity)
		{
			penData.d(ConvertMatrix(pen.lgx()));
		}
		penData.d((AUu)pen.lhb());
		penData.v((AUu)pen.lgu());
		penData.d((rUu)pen.lgv());
		penData.d(pen.lha());
		penData.d((LUu)pen.lgt());
		penData.d((MUu)pen.lgr());
		penData.v(pen.lgs());
		// A custom dash pattern and its length are stored only when the style is Custom and the
		// pattern has entries. A Custom style with an empty pattern gets no dash data, and the
		// check further down gives it no line-style flag either.
		if (pen.lgt() == DashStyle.Custom && pen.lgz().Length != 0)
		{
			penData.d(new DataRecord3());
			penData.hxg().d(pen.lgz());
			penData.hxg().d((uint)pen.lgz().Length);
			entityRecord.d(entityRecord.d() | xUu.PenDataDashedLine);
		}
		penData.d((lUu)pen.lgm());
		// A compound array is attached only when it has entries, and the compound flag further
		// down uses the same test.
		if (pen.lgp().Length != 0)
		{
			penData.d(new sUE());
			penData.hxi().d(pen.lgp());
			penData.hxi().d(pen.lgp().Length);
		}
		// A custom start cap raises both the plain and the custom start-cap flags.
		// ConvertCustomStartCap returns null when pen.v() is null.
		if (pen.lhb() == LineCap.Custom)
		{
			penData.d(ConvertCustomStartCap(pen.v()));
			entityRecord.d(entityRecord.d() | xUu.PenDataStartCap);
			entityRecord.d(entityRecord.d() | xUu.PenDataCustomStartCap);
		}
		if (pen.lgu() == LineCap.Custom)
		{
			penData.d(ConvertCustomEndCap(pen.lgq()));
			entityRecord.d(entityRecord.d() | xUu.PenDataEndCap);
			entityRecord.d(entityRecord.d() | xUu.PenDataCustomEndCap);
		}
		if (pen.lgm() != 0)
		{
			entityRecord.d(entityRecord.d() | xUu.PenDataNonCenter);
		}
		if (pen.lgp().Length != 0)
		{
			entityRecord.d(entityRecord.d() | xUu.PenDataCompoundLine);
		}
		// DashStyle.Solid is 0, so the line-style flag is raised only for the predefined non-solid
		// styles. Custom dashes are covered by the dashed-line flag above.
		if (pen.lgt() != 0 && pen.lgt() != DashStyle.Custom)
		{
			entityRecord.d(entityRecord.d() | xUu.PenDataLineStyle);
		}
		if (pen.lgr() != 0)
		{
			entityRecord.d(entityRecord.d() | xUu.PenDataDashedLineCap);
		}
		// LineCap.Flat is 0, so any other cap raises its flag. For a Custom cap this ORs in the
		// bit that was already set above.
		if (pen.lgu() != 0)
		{
			entityRecord.d(entityRecord.d() | xUu.PenDataEndCap);
		}
		if (pen.lhb() != 0)
		{
			entityRecord.d(entityRecord.d() | xUu.PenDataStartCap);
		}
		if (pen.lgv() != 0)
		{
			entityRecord.d(entityRecord.d() | xUu.PenDataJoin);
		}
		// The miter flag is raised only when the limit differs from 10 by more than 0.001. A limit
		// of 10.0005 counts as the default, while a limit of 4 raises the flag.
		if (Math.Abs(pen.lha() - 10f) > 0.001)
		{
			entityRecord.d(entityRecord.d() | xUu.PenDataMiterLimit);
		}
		// The width is recorded in world units. The fill brush comes from pen.lgn() through
		// ConvertBrush, which throws for an unsupported brush class.
		entityRecord.d(PageUnit2.UnitTypeWorld);
		entityRecord.d(pen.c());
		entityRecord.d(penData);
		PenWrapper penWrapper = new PenWrapper();
		penWrapper.d(entityRecord);
		penWrapper.d(ConvertBrush(pen.lgn()));
		return penWrapper;
	}

	/// <summary>
	/// The brush type is picked from the runtime class first, and the switch then casts back to the
	/// class that picked it. An unsupported class throws ArgumentException in GetBrushType before
	/// any data is attached.
	/// </summary>
	internal static BrushRecord ConvertBrush(BrushProvider brush)
	{
		BrushRecord brushRecord = new BrushRecord();
		brushRecord.d(GetBrushType(brush));
		switch (brushRecord.jyj())
		{
		case BrushType.BrushTypeSolidColor:
			brushRecord.d((IBrushData)ConvertSolidBrush((vR)brush));
			break;
		case BrushType.BrushTypeHatchFill:
			brushRecord.d((IBrushData)ConvertHatchBrush((HatchBrushHolder)brush));
			break;
		case BrushType.BrushTypeTextureFill:
			brushRecord.d((IBrushData)ConvertTextureBrush((tR)brush));
			break;
		case BrushType.BrushTypePathGradient:
			brushRecord.d((IBrushData)ConvertPathGradientBrush((ZO)brush));
			break;
		case BrushType.BrushTypeLinearGradient:
			brushRecord.d((IBrushData)ConvertLinearGradientBrush((GradientBrushWrapper)brush));
			break;
		}
		return brushRecord;
	}

	internal static RegionWrapper ConvertRegion(Region region)
	{
		// GetRegionData supplies the GDI+ region bytes. The first two 32-bit values are read and
		// dropped so that the parser starts at the third.
		System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(new System.IO.MemoryStream(region.GetRegionData().Data));
		binaryReader.ReadInt32();
		binaryReader.ReadInt32();
		return (RegionWrapper)new aUf().QUyiFd(binaryReader);
	}

	/// <summary>
	/// Only the wrap mode and wrap color come from the attributes. The other fields are fixed at 0
	/// and RectClamp.
	/// </summary>
	internal static ImageAttributesWrapper ConvertImageAttributes(ImageAttributesWrapper2 attributes)
	{
		ImageAttributesWrapper wrapper = new ImageAttributesWrapper();
		wrapper.d(0);
		wrapper.d((GUu)attributes.GetWrapMode());
		wrapper.d(new ColorBrushSource(attributes.GetWrapColor()));
		wrapper.d(fUu.RectClamp);
		wrapper.v(0);
		return wrapper;
	}

	/// <summary>
	/// Adjustable arrow caps keep their width, height, middle inset and fill state. Other caps keep
	/// optional fill and line paths, and each path is flagged only when it is present. A null cap
	/// returns null.
	/// </summary>
	private static HUE ConvertCustomStartCap(EO cap)
	{
		if (cap != null)
		{
			HUE capRecord = new HUE();
			capRecord.d(new CustomLineCap());
			capRecord.d().d(new Header3());
			if (cap is ArrowCapWrapper arrowCap)
			{
				capRecord.d().d(LineCapDataType.CustomLineCapDataTypeAdjustableArrow);
				fUE arrowData = new fUE();
				arrowData.d(arrowCap.GetWidth());
				arrowData.v(arrowCap.GetHeight());
				arrowData.c(arrowCap.GetMiddleInset());
				arrowData.d(arrowCap.GetFilled());
				arrowCap.d(out var startCap, out var endCap);
				arrowData.d((AUu)startCap);
				arrowData.v((AUu)endCap);
				arrowData.d((rUu)arrowCap.ida());
				// Both branches store a fixed miter limit of 10 and two default points rather than
				// values taken from the cap.
				arrowData.t(10f);
				arrowData.n(cap.v());
				arrowData.d(new RationalPairEntry());
				arrowData.v(new RationalPairEntry());
				capRecord.d().d(arrowData);
			}
			else
			{
				capRecord.d().d(LineCapDataType.CustomLineCapDataTypeDefault);
				QUE capData = new QUE();
				capData.d((AUu)cap.icy());
				capData.d(cap.icz());
				cap.d(out var startCap2, out var endCap2);
				capData.d((uint)startCap2);
				capData.v((uint)endCap2);
				capData.d((rUu)cap.ida());
				capData.v(10f);
				capData.c(cap.v());
				capData.d(new RationalPairEntry());
				capData.v(new RationalPairEntry());
				capData.d(new ExtendedRecord2());
				if (cap.idb() != null)
				{
					zUE fillPath = new zUE();
					fillPath.d(ConvertPath(cap.idb()));
					// The kind value is read back from the converted path after the path is
					// attached, so this line must follow the one above.
					fillPath.d(fillPath.d().GetKind());
					capData.jli().d(fillPath);
					capData.d(capData.d() | WriteOptions.CustomLineCapDataFillPath);
				}
				if (cap.idc() != null)
				{
					DataHeader linePath = new DataHeader();
					linePath.d(ConvertPath(cap.idc()));
					linePath.d(linePath.lti().GetKind());
					capData.jli().d(linePath);
					capData.d(capData.d() | WriteOptions.CustomLineCapDataLinePath);
				}
				capRecord.d().d((rUE)capData);
			}
			// The outer value is read from the cap data only after either branch has finished
			// filling it.
			capRecord.d((uint)capRecord.d().GetKind());
			return capRecord;
		}
		return null;
	}

	/// <summary>
	/// Builds the end-cap record with the same field mapping as ConvertCustomStartCap, but in a
	/// different outer record type. A null cap returns null.
	/// </summary>
	private static SizedRecord ConvertCustomEndCap(EO cap)
	{
		if (cap != null)
		{
			SizedRecord capRecord = new SizedRecord();
			capRecord.d(new CustomLineCap());
			capRecord.d().d(new Header3());
			if (cap is ArrowCapWrapper arrowCap)
			{
				capRecord.d().d(LineCapDataType.CustomLineCapDataTypeAdjustableArrow);
				fUE arrowData = new fUE();
				arrowData.d(arrowCap.GetWidth());
				arrowData.v(arrowCap.GetHeight());
				arrowData.c(arrowCap.GetMiddleInset());
				arrowData.d(arrowCap.GetFilled());
				arrowCap.d(out var startCap, out var endCap);
				arrowData.d((AUu)startCap);
				arrowData.v((AUu)endCap);
				arrowData.d((rUu)arrowCap.ida());
				arrowData.t(10f);
				arrowData.n(cap.v());
				arrowData.d(new RationalPairEntry());
				arrowData.v(new RationalPairEntry());
				capRecord.d().d(arrowData);
			}
			else
			{
				capRecord.d().d(LineCapDataType.CustomLineCapDataTypeDefault);
				QUE capData = new QUE();
				capData.d((AUu)cap.icy());
				capData.d(cap.icz());
				cap.d(out var startCap2, out var endCap2);
				capData.d((uint)startCap2);
				capData.v((uint)endCap2);
				capData.d((rUu)cap.ida());
				capData.v(10f);
				capData.c(cap.v());
				capData.d(new RationalPairEntry());
				capData.v(new RationalPairEntry());
				capData.d(new ExtendedRecord2());
				if (cap.idb() != null)
				{
					zUE fillPath = new zUE();
					fillPath.d(ConvertPath(cap.idb()));
					fillPath.d(fillPath.d().GetKind());
					capData.jli().d(fillPath);
					capData.d(capData.d() | WriteOptions.CustomLineCapDataFillPath);
				}
				if (cap.idc() != null)
				{
					DataHeader linePath = new DataHeader();
					linePath.d(ConvertPath(cap.idc()));
					linePath.d(linePath.lti().GetKind());
					capData.jli().d(linePath);
					capData.d(capData.d() | WriteOptions.CustomLineCapDataLinePath);
				}
				capRecord.d().d((rUE)capData);
			}
			// Unlike the start cap, the kind is stored here without a cast to uint.
			capRecord.d(capRecord.d().GetKind());
			return capRecord;
		}
		return null;
	}

	/// <summary>
	/// Copies Matrix.Elements in its fixed order: m11, m12, m21, m22, dx, dy.
	/// </summary>
	internal static TransformData ConvertMatrix(Matrix matrix)
	{
		TransformData transformData = new TransformData();
		transformData.d(matrix.Elements[0]);
		transformData.v(matrix.Elements[1]);
		transformData.c(matrix.Elements[2]);
		transformData.t(matrix.Elements[3]);
		transformData.n(matrix.Elements[4]);
		transformData.B(matrix.Elements[5]);
		return transformData;
	}

	private static BrushBuilder ConvertSolidBrush(vR brush)
	{
		BrushBuilder brushBuilder = new BrushBuilder();
		brushBuilder.d(new ColorBrushSource(brush.d()));
		return brushBuilder;
	}

	/// <summary>
	/// The foreground color goes into the second slot and the background color into the first. The
	/// hatch style is carried over by a direct enum cast.
	/// </summary>
	private static CompositePair ConvertHatchBrush(HatchBrushHolder brush)
	{
		CompositePair hatchData = new CompositePair();
		hatchData.SetSecond(new ColorBrushSource(brush.GetForeColor()));
		hatchData.SetFirst(new ColorBrushSource(brush.GetBackColor()));
		hatchData.SetFlags((UUu)brush.GetHatchStyle());
		return hatchData;
	}

	/// <summary>
	/// The transform and its flag are added only for a non-identity matrix. The image is taken from
	/// a newly created System.Drawing TextureBrush and encoded as PNG through
	/// ConvertImageToImageData.
	/// </summary>
	private static ITextureBrush ConvertTextureBrush(tR brush)
	{
		ITextureBrush textureBrush = new ITextureBrush();
		RecordContext context = new RecordContext();
		if (!brush.d().IsIdentity)
		{
			context.d(ConvertMatrix(brush.d()));
			textureBrush.d(textureBrush.d() | BrushDataFlags.BrushDataTransform);
		}
		context.d(ConvertImageToImageData(new ImageHolder(((TextureBrush)brush.CreateBrush()).Image)));
		textureBrush.d((GUu)brush.ndo());
		textureBrush.d(context);
		return textureBrush;
	}

	/// <summary>
	/// Starts with no flags and always adds the boundary-path flag. The transform, the preset
	/// colors or blend factors, and the focus scales each add their own flag when present.
	/// </summary>
	private static IPathGradientBrush ConvertPathGradientBrush(ZO brush)
	{
		IPathGradientBrush gradient = new IPathGradientBrush();
		gradient.d(default(BrushDataFlags));
		gradient.d((GUu)brush.ksy());
		gradient.d(new ColorBrushSource(brush.kss()));
		gradient.d(new RationalPairEntry(brush.kst()));
		gradient.d(gradient.d() | BrushDataFlags.BrushDataPath);
		TUE boundary = new TUE();
		boundary.d(ConvertPath(brush.d()));
		boundary.d(boundary.d().GetKind());
		gradient.d((MUE)boundary);
		// Surround colors are counted against the boundary's point count. With more than one color
		// but fewer colors than points, the last color is repeated, so 5 points with colors A, B
		// give A, B, B, B, B. A single color, or at least as many colors as points, is copied
		// unchanged, and no colors give a count of 0.
		int num = brush.d().PathPoints.Length;
		if (brush.ksw() != null && brush.ksw().Length != 0)
		{
			if (brush.ksw().Length > 1 && brush.ksw().Length < num)
			{
				gradient.d((uint)num);
				gradient.d(new ColorBrushSource[gradient.kto()]);
				for (int i = 0; i < brush.ksw().Length; i++)
				{
					gradient.ktp()[i] = new ColorBrushSource(brush.ksw()[i]);
				}
				for (int j = brush.ksw().Length; j < num; j++)
				{
					gradient.ktp()[j] = new ColorBrushSource(brush.ksw()[brush.ksw().Length - 1]);
				}
			}
			else
			{
				gradient.d((uint)brush.ksw().Length);
				gradient.d(new ColorBrushSource[gradient.kto()]);
				for (int k = 0; k < brush.ksw().Length; k++)
				{
					gradient.ktp()[k] = new ColorBrushSource(brush.ksw()[k]);
				}
			}
		}
		else
		{
			gradient.d(0u);
		}
		BrushData2 optionalData = new BrushData2();
		if (!brush.ksx().IsIdentity)
		{
			optionalData.d(ConvertMatrix(brush.ksx()));
			gradient.d(gradient.d() | BrushDataFlags.BrushDataTransform);
		}
		// Preset colors take precedence over blend factors: when ecc is true, the ecd branch is
		// skipped.
		if (brush.ecc)
		{
			gUE presetColors = new gUE();
			((uUE)presetColors).d((uint)brush.ksu().Colors.Length);
			presetColors.d(new ColorBrushSource[brush.ksu().Colors.Length]);
			((uUE)presetColors).d(new float[brush.ksu().Positions.Length]);
			// The loop runs over the colors, so Positions must have at least as many entries as
			// Colors.
			for (int l = 0; l < presetColors.d().Length; l++)
			{
				presetColors.d()[l] = new ColorBrushSource(brush.ksu().Colors[l]);
				((uUE)presetColors).d()[l] = brush.ksu().Positions[l];
			}
			optionalData.d((uUE)presetColors);
			gradient.d(gradient.d() | BrushDataFlags.BrushDataPresetColors);
		}
		else if (brush.ecd)
		{
			// This branch raises the blend flag before it builds the factors, while the preset
			// branch raises its flag afterwards.
			gradient.d(gradient.d() | BrushDataFlags.BrushDataBlendFactorsH);
			eUE blendFactors = new eUE();
			((uUE)blendFactors).d((uint)brush.ksr().Factors.Length);
			blendFactors.d(new float[brush.ksr().Factors.Length]);
			((uUE)blendFactors).d(new float[brush.ksr().Positions.Length]);
			for (int m = 0; m < blendFactors.d().Length; m++)
			{
				blendFactors.d()[m] = brush.ksr().Factors[m];
				((uUE)blendFactors).d()[m] = brush.ksr().Positions[m];
			}
			optionalData.d((uUE)blendFactors);
		}
		if (brush.n)
		{
			RecordData focusScales = new RecordData();
			focusScales.d(brush.v().X);
			focusScales.v(brush.v().Y);
			// The focus-scale record carries a fixed count of 2 for its X and Y values.
			focusScales.d(2u);
			optionalData.d(focusScales);
			gradient.d(gradient.d() | BrushDataFlags.BrushDataFocusScales);
		}
		gradient.d(optionalData);
		return gradient;
	}

	/// <summary>
	/// The transform flag and the matrix are always written for a linear gradient, even when the
	/// matrix is the identity.
	/// </summary>
	private static CueRecord ConvertLinearGradientBrush(GradientBrushWrapper brush)
	{
		CueRecord record = new CueRecord();
		record.d(BrushDataFlags.BrushDataTransform);
		// Color index 1 goes to the first setter and color index 0 to the second.
		record.d(new ColorBrushSource(brush.GetLinearColors()[1]));
		record.v(new ColorBrushSource(brush.GetLinearColors()[0]));
		record.d(new ByteArray(brush.GetRectangle()));
		record.d((GUu)brush.GetWrapMode());
		if (brush.GetGammaCorrection())
		{
			record.d(record.d() | BrushDataFlags.BrushDataIsGammaCorrected);
		}
		BrushData brushData = new BrushData();
		brushData.d(ConvertMatrix(brush.GetTransform()));
		// A blend takes precedence; otherwise the interpolation colors are tried. If reading them
		// throws ArgumentException, the brush carries neither a blend nor preset colors. The
		// preset flag then stays clear, because it is raised only after the array has been built.
		if (brush.GetBlend() != null)
		{
			record.d(record.d() | BrushDataFlags.BrushDataBlendFactorsH);
			eUE blendFactors = new eUE();
			((uUE)blendFactors).d((uint)brush.GetBlend().Factors.Length);
			blendFactors.d(new float[brush.GetBlend().Factors.Length]);
			((uUE)blendFactors).d(new float[brush.GetBlend().Positions.Length]);
			for (int i = 0; i < blendFactors.d().Length; i++)
			{
				blendFactors.d()[i] = brush.GetBlend().Factors[i];
				((uUE)blendFactors).d()[i] = brush.GetBlend().Positions[i];
			}
			// The blend factors go into the second slot of a two-slot array whose first slot stays
			// null, while preset colors use a one-slot array.
			brushData.d(new uUE[2] { null, blendFactors });
		}
		else
		{
			try
			{
				gUE presetColors = new gUE();
				((uUE)presetColors).d((uint)brush.GetInterpolationColors().Colors.Length);
				presetColors.d(new ColorBrushSource[brush.GetInterpolationColors().Colors.Length]);
				((uUE)presetColors).d(new float[brush.GetInterpolationColors().Positions.Length]);
				for (int j = 0; j < presetColors.d().Length; j++)
				{
					presetColors.d()[j] = new ColorBrushSource(brush.GetInterpolationColors().Colors[j]);
					((uUE)presetColors).d()[j] = brush.GetInterpolationColors().Positions[j];
				}
				brushData.d(new uUE[1] { presetColors });
				record.d(record.d() | BrushDataFlags.BrushDataPresetColors);
			}
			catch (ArgumentException)
			{
			}
		}
		record.d(-65536);
		record.v(-16776961);
		record.d(brushData);
		return record;
	}

	/// <summary>
	/// Renders the icon to a bitmap, saves it as PNG and zero-pads it to a four-byte multiple. The
	/// temporary bitmap and stream are disposed even if saving throws.
	/// </summary>
	internal static HandleWrapper ConvertIconToImageData(System.Drawing.Icon icon)
	{
		HandleWrapper handleWrapper = new HandleWrapper();
		handleWrapper.d(FUu.ImageDataTypeBitmap);
		mUE bitmapData = new mUE();
		bitmapData.d(BitmapDataType.BitmapDataTypeCompressed);
		BlobData blobData = new BlobData();
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		try
		{
			using (System.Drawing.Bitmap iconBitmap = icon.ToBitmap())
			{
				iconBitmap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
			}
			blobData.d(PadToMultipleOfFour(memoryStream.ToArray()));
		}
		finally
		{
			memoryStream.Dispose();
		}
		bitmapData.d(blobData);
		handleWrapper.d(bitmapData);
		return handleWrapper;
	}

	/// <summary>
	/// ImageHolder images become PNG bitmap data. ImageFile images become EMF+-only metafile data
	/// that holds the bytes written by xOiFd and their length. Any other image type throws
	/// ArgumentException.
	/// </summary>
	internal static HandleWrapper ConvertImageToImageData(DrawableImage image)
	{
		if (image is ImageHolder imageHolder)
		{
			System.Drawing.Image source = imageHolder.d();
			HandleWrapper handleWrapper = new HandleWrapper();
			handleWrapper.d(FUu.ImageDataTypeBitmap);
			mUE bitmapData = new mUE();
			bitmapData.d(BitmapDataType.BitmapDataTypeCompressed);
			BlobData blobData = new BlobData();
			System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
			try
			{
				source.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
				blobData.d(PadToMultipleOfFour(memoryStream.ToArray()));
			}
			finally
			{
				memoryStream.Dispose();
			}
			bitmapData.d(blobData);
			handleWrapper.d(bitmapData);
			return handleWrapper;
		}
		if (!(image is ImageFile imageFile))
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405825165));
		}
		HandleWrapper handleWrapper2 = new HandleWrapper();
		handleWrapper2.d(FUu.ImageDataTypeMetafile);
		oUE metafileData = new oUE();
		metafileData.d(iUu.MetafileDataTypeEmfPlusOnly);
		System.IO.MemoryStream memoryStream2 = new System.IO.MemoryStream();
		try
		{
			imageFile.xOiFd(memoryStream2);
			// ToArray returns the whole buffer whatever the position is, so the seek does not
			// change which bytes are taken.
			memoryStream2.Seek(0L, System.IO.SeekOrigin.Begin);
			metafileData.d(memoryStream2.ToArray());
			// Metafile bytes are stored without padding, and the stored length is the raw byte
			// count.
			metafileData.d((uint)metafileData.mpm().Length);
		}
		finally
		{
			memoryStream2.Dispose();
		}
		handleWrapper2.d(metafileData);
		return handleWrapper2;
	}

	/// <summary>
	/// Tab stops come from format.d, which also returns the first tab offset through its out
	/// parameter. The counts are stored ahead of the arrays, and the character-range count is 0
	/// when lbu is null.
	/// </summary>
	internal static CueSchema ConvertStringFormat(TextFormat format)
	{
		float[] tabStops = format.d(out var firstTabOffset);
		CueSchema cueSchema = new CueSchema();
		cueSchema.d((CUu)format.lbp());
		cueSchema.v((ShortCode)format.lbm());
		cueSchema.v((DUu)format.lbn());
		cueSchema.d((DUu)format.lbw());
		cueSchema.d((hUu)format.lbo());
		cueSchema.d((ShortCode)format.v());
		cueSchema.d(firstTabOffset);
		cueSchema.d((XUu)format.lbr());
		cueSchema.v(format.lbt());
		cueSchema.t(format.lbx());
		cueSchema.c(format.c());
		cueSchema.d((WUu)format.lbs());
		cueSchema.v(tabStops.Length);
		cueSchema.d((format.lbu() != null) ? format.lbu().Length : 0);
		CueResult cueResult = new CueResult();
		if (format.lbu() != null)
		{
			cueResult.d(new CueItem[format.lbu().Length]);
			for (int i = 0; i < format.lbu().Length; i++)
			{
				cueResult.jyn()[i] = new CueItem(format.lbu()[i]);
			}
		}
		// Tab stops are always attached, even when empty, while character ranges stay unset when
		// lbu is null.
		cueResult.d(tabStops);
		cueSchema.d(cueResult);
		return cueSchema;
	}

	/// <summary>
	/// The font name is stored upper-cased along with its length in characters. Unit and style are
	/// cast across directly, and the remaining field is fixed at 0.
	/// </summary>
	internal static FontWrapper ConvertFont(System.Drawing.Font font)
	{
		FontWrapper fontWrapper = new FontWrapper();
		fontWrapper.d(font.Size);
		fontWrapper.d((PageUnit2)font.Unit);
		fontWrapper.d((IUu)font.Style);
		fontWrapper.v(0u);
		fontWrapper.d(font.Name.ToUpper());
		fontWrapper.d((uint)font.Name.Length);
		return fontWrapper;
	}

	/// <summary>
	/// Draws the whole image onto a new bitmap of the same pixel size through the given image
	/// attributes, so their adjustments end up in the pixels. The returned bitmap is left for the
	/// caller to dispose.
	/// </summary>
	internal static Bitmap RenderImage(DrawableImage image, ImageAttributesWrapper2 attributes)
	{
		Bitmap bitmap = new Bitmap(image.xOiFc(), image.xOiFt());
		using (Graphics graphics = Graphics.FromImage(bitmap))
		{
			graphics.DrawImage(image.ToBitmap(), new Rectangle(0, 0, image.xOiFc(), image.xOiFt()), 0, 0, image.xOiFc(), image.xOiFt(), GraphicsUnit.Pixel, attributes.GetImageAttributes());
		}
		return bitmap;
	}

	/// <summary>
	/// Maps the brush's runtime class to its EMF+ brush type. Any other class throws
	/// ArgumentException.
	/// </summary>
	private static BrushType GetBrushType(BrushProvider brush)
	{
		return brush switch
		{
			vR => BrushType.BrushTypeSolidColor, 
			HatchBrushHolder => BrushType.BrushTypeHatchFill, 
			GradientBrushWrapper => BrushType.BrushTypeLinearGradient, 
			ZO => BrushType.BrushTypePathGradient, 
			tR => BrushType.BrushTypeTextureFill, 
			_ => throw new ArgumentException(ResourceStrings.GetString(-1405826936)), 
		};
	}

	/// <summary>
	/// Returns true only when the given bit is set. For example, value 0x2000 with bit 13 gives
	/// true.
	/// </summary>
	internal static bool IsBitSet(short value, int bit)
	{
		bool result = false;
		int num = 1 << bit;
		if ((value & num) == num)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Sets or clears one bit and returns the new value. For example, SetBit(5, 1, true) gives 7
	/// and SetBit(7, 0, false) gives 6.
	/// </summary>
	internal static int SetBit(int value, int bit, bool set)
	{
		int num = 1 << bit;
		int num2 = value;
		if (set)
		{
			num2 |= num;
		}
		else
		{
			num2 &= ~num;
		}
		return num2;
	}

	/// <summary>
	/// Returns the same array when its length is already a multiple of four. Otherwise it copies
	/// the data into a larger zero-filled array, so 10 bytes become 12 with two trailing zeros.
	/// </summary>
	internal static byte[] PadToMultipleOfFour(byte[] data)
	{
		int num = data.Length % 4;
		if (num != 0)
		{
			int num2 = 4 - num;
			byte[] array = new byte[data.Length + num2];
			Array.Copy(data, 0, array, 0, data.Length);
			return array;
		}
		return data;
	}
}
