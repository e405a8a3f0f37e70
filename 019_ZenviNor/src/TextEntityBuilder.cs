/*
 * Holds text settings and turns them into one CadText entity, making sure the style table has a
 * style the text can use. Both methods take numbers from the shared handleCounter, so every
 * created object gets its own offset.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;

internal sealed class TextEntityBuilder : CadRecordBase, ITextEntity, ICadDocument
{
	private int handleCounter;

	public string DefaultValue { get; set; }

	public Vector3D2 AlignmentPoint { get; set; }

	public float TextHeight { get; set; }

	public float TextRotation { get; set; }

	public ZenviNor.Color TextColor { get; set; }

	public string StyleName { get; set; }

	public string FontName { get; set; }

	public override List<CadEntityBase> GetEntities(EntityContext rasterSymbol)
	{
		CadText val = new CadText
		{
			TextHeight = TextHeight,
			DefaultValue = DefaultValue,
			TextRotation = TextRotation,
			StyleType = StyleName,
			ColorId = ToRgbColor(TextColor).GetColorId(),
			FirstAlignment = new Cad3DPoint(AlignmentPoint.GetX(), AlignmentPoint.GetY(), AlignmentPoint.GetZ()),
			ExtrusionDirection = new Cad3DPoint(0.0, 0.0, 1.0)
		};
		CadText val2 = val;
		// Post-increment: the first object created gets offset 0 and leaves the counter at 1.
		int num = handleCounter;
		handleCounter = num + 1;
		ApplyHandleOffset(val2, num);
		ApplyLayer(val2, GetLayerStyle());
		List<CadEntityBase> result = new List<CadEntityBase>();
		result.Add(val2);
		return result;
	}

	public override int GetEntityCount()
	{
		// Always one, matching the single entity GetEntities returns.
		return 1;
	}

	public override CadStylesList ProcessStyles(CadStylesList styles)
	{
		string styleName = string.Empty;
		// The first style name seen is kept as a fallback, and an exact name match returns the
		// table unchanged.
		foreach (CadStyleTableObject item in styles)
		{
			if (string.IsNullOrEmpty(styleName))
			{
				styleName = item.StyleName;
			}
			if (item.StyleName == StyleName)
			{
				return styles;
			}
		}
		// When no entry matches but the table is not empty, the text switches to the first style's
		// name and nothing is added.
		if (styles.Count > 0)
		{
			StyleName = styleName;
			return styles;
		}
		// An empty table gets a new style with this text's name and font, owned by the table's
		// handle.
		CadStyleTableObject val = new CadStyleTableObject
		{
			StyleName = StyleName,
			WidthFactor = 1.0,
			PrimaryFontName = FontName,
			SoftOwner = styles.CadSymbolTableGroupCodes.ObjectHandle
		};
		styles.Add(val);
		CadStyleTableObject obj = val;
		int num = handleCounter;
		handleCounter = num + 1;
		ApplyHandleOffset(obj, num);
		return styles;
	}
}
