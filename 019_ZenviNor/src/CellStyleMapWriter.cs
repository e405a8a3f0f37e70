/// <summary>
/// Serializes a cell style map as attribute records. After the base subclass data and the map's
/// gjyr value, every cell style becomes a nested block. Each nested block is bracketed by a Cad001
/// marker and a Cad309 marker. Both markers come from one resource format string, filled with the
/// block's type name and one of two resource strings. A style's table format, with its content
/// format, cell margin and grid formats, is written before the style's own marker and fields. The
/// order of calls here fixes the nesting order in the output.
/// </summary>
internal sealed class CellStyleMapWriter : CadObjectWriter2
{
	/// <summary>
	/// Supplies a resource string to the base class through this override; it keeps no state.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	protected override string __nccee5204db7a81a8c7f43a5f()
	{
		return ResourceStrings2.GetString(-923313085);
	}
	protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject cadObject, CadFileWriter writer)
	{
		base.WriteSubclassData(cadObject, writer);
		// The cast to CadCellStyleMap throws InvalidCastException for any other object type, and
		// by then the base subclass data has already been written.
		writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, ((ZenviNor.FileFormats.Cad.CadObjects.CadCellStyleMap)cadObject).gjyr);
		// When the map holds no cell styles, output ends after the Cad090 value.
		if (((ZenviNor.FileFormats.Cad.CadObjects.CadCellStyleMap)cadObject).CellStyles.Count <= 0)
		{
			return;
		}
		foreach (ZenviNor.FileFormats.Cad.CadObjects.CadCellStyle cellStyle in ((ZenviNor.FileFormats.Cad.CadObjects.CadCellStyleMap)cadObject).CellStyles)
		{
			// Each style opens with its type name under Cad300; the same local is reused for the
			// nested type names below.
			ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName cadObjectTypeName = ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.CELLSTYLE;
			writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad300, cadObjectTypeName.ToString());
			// Without a table format, the style goes straight to its own Cad001 marker and fields.
			if (cellStyle.TableFormat != null)
			{
				writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001, string.Format(ResourceStrings2.GetString(-923324538), ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.TABLEFORMAT, ResourceStrings2.GetString(-923313060)));
				// Cad090 values are always written: GetValueOrDefault substitutes the type's
				// default when unset, unlike the neighbouring fields that go through
				// WriteOptionalAttribute.
				writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, cellStyle.TableFormat.gkby.GetValueOrDefault());
				writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad170, cellStyle.TableFormat.gkbz);
				writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad091, cellStyle.TableFormat.gkca);
				writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad092, cellStyle.TableFormat.gkcb);
				writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad062, cellStyle.TableFormat.gkcc);
				writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad093, cellStyle.TableFormat.gkcd);
				// The content format sub-block sits between gkcd and gkce, so its position inside
				// the table format is fixed.
				if (cellStyle.TableFormat.ContentFormat != null)
				{
					cadObjectTypeName = ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.CONTENTFORMAT;
					writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad300, cadObjectTypeName.ToString());
					writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001, string.Format(ResourceStrings2.GetString(-923324538), ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.CONTENTFORMAT, ResourceStrings2.GetString(-923313060)));
					writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, cellStyle.TableFormat.ContentFormat.gjyu.GetValueOrDefault());
					writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad091, cellStyle.TableFormat.ContentFormat.gjyv);
					writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad092, cellStyle.TableFormat.ContentFormat.gjyw);
					writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad093, cellStyle.TableFormat.ContentFormat.gjyx);
					writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad300, cellStyle.TableFormat.ContentFormat.gjyy);
					writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, cellStyle.TableFormat.ContentFormat.gjyz);
					writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad140, cellStyle.TableFormat.ContentFormat.gjza);
					writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad094, cellStyle.TableFormat.ContentFormat.gjzb);
					writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad062, cellStyle.TableFormat.ContentFormat.gjzc);
					writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad340, cellStyle.TableFormat.ContentFormat.gjzd);
					writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad144, cellStyle.TableFormat.ContentFormat.gjze);
					// Closes the content format block with the matching Cad309 marker.
					writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad309, string.Format(ResourceStrings2.GetString(-923324538), ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.CONTENTFORMAT, ResourceStrings2.GetString(-923313120)));
				}
				writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad171, cellStyle.TableFormat.gkce);
				// The cell margin block is announced under Cad301 rather than Cad300, and its
				// values are written as stored code values in collection order.
				if (cellStyle.TableFormat.CellMargin != null)
				{
					cadObjectTypeName = ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.CELLMARGIN;
					writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad301, cadObjectTypeName.ToString());
					writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001, string.Format(ResourceStrings2.GetString(-923324538), ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.CELLMARGIN, ResourceStrings2.GetString(-923313060)));
					foreach (ZenviNor.FileFormats.Cad.CadCodeValue cellMarginValue in cellStyle.TableFormat.CellMargin.CellMarginValues)
					{
						writer.WriteCodeValue(cellMarginValue);
					}
					writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad309, string.Format(ResourceStrings2.GetString(-923324538), ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.CELLMARGIN, ResourceStrings2.GetString(-923313120)));
				}
				writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad094, cellStyle.TableFormat.gkcf);
				// num2 indexes GridFormats, while num3 is a bit value written under Cad095 before
				// each entry: indexes 0, 1, 2 and 3 give 1, 2, 4 and 8.
				int num2 = 0;
				int num3 = 1;
				while (num2 < cellStyle.TableFormat.GridFormats.Count)
				{
					writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad095, num3);
					cadObjectTypeName = ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.GRIDFORMAT;
					writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad302, cadObjectTypeName.ToString());
					writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001, string.Format(ResourceStrings2.GetString(-923324538), ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.GRIDFORMAT, ResourceStrings2.GetString(-923313060)));
					// Grid format fields go out as gjzy, gjzz, gkab, gkaa, so Cad062 precedes
					// Cad092 here, unlike in the table format; keep this order when editing.
					ZenviNor.FileFormats.Cad.CadObjects.CadGridFormat cadGridFormat = cellStyle.TableFormat.GridFormats[num2];
					writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, cadGridFormat.gjzy.GetValueOrDefault());
					writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad091, cadGridFormat.gjzz);
					writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad062, cadGridFormat.gkab);
					writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad092, cadGridFormat.gkaa);
					writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad340, cadGridFormat.gkac);
					writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad093, cadGridFormat.gkad);
					writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, cadGridFormat.gkae);
					writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad309, string.Format(ResourceStrings2.GetString(-923324538), ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.GRIDFORMAT, ResourceStrings2.GetString(-923313120)));
					num2++;
					num3 *= 2;
				}
				// Closes the table format block only after all grid formats, so every nested block
				// sits inside it.
				writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad309, string.Format(ResourceStrings2.GetString(-923324538), ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.TABLEFORMAT, ResourceStrings2.GetString(-923313120)));
			}
			// The cell style's own marker and fields come after its table format block, not before
			// it.
			writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001, string.Format(ResourceStrings2.GetString(-923324538), ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.CELLSTYLE, ResourceStrings2.GetString(-923313060)));
			writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, cellStyle.gjyo.GetValueOrDefault());
			writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad091, cellStyle.gjyp);
			writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad300, cellStyle.gjyq);
			// Closes the cell style block; the next iteration starts again with a Cad300 type
			// name.
			writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad309, string.Format(ResourceStrings2.GetString(-923324538), ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.CELLSTYLE, ResourceStrings2.GetString(-923313120)));
		}
	}
}
