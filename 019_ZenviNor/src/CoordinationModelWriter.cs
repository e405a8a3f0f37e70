/*
 * Writes a coordination model CAD object. The base writer emits the shared entity fields first.
 * This class then appends a code-100 string from the resource table, an optional soft pointer,
 * each model transform coordinate and the optional insertion unit factor.
 */
using System.Text;
using ZenviNor.System;
using ZenviNor.System.Collections.Generic;
using ZenviNor.System.IO;
using ZenviNor.System.Reflection;
using ZenviNor.System.Drawing;
using ZenviNor.Extensions;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CoordinationModelWriter : EntityWriterBase2
{
	protected override void WriteCommonFields(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadFileWriter writer)
	{
		ZenviNor.FileFormats.Cad.CadObjects.CadCoordinationModel cadCoordinationModel = (ZenviNor.FileFormats.Cad.CadObjects.CadCoordinationModel)entity;
		// Calling the base first keeps the shared fields ahead of the subclass string written on
		// the next line.
		base.WriteCommonFields(entity, writer);
		writer.WriteAttribute(100, ResourceStrings2.GetString(-923319491));
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad340, cadCoordinationModel.SoftPointerToAcDbNavisworksModelDef);
		// Each coordinate is written as its own attribute under the same Cad040 code, in the order
		// the collection yields them.
		foreach (double coordinate in cadCoordinationModel.ModelTransformCoordinates)
		{
			writer.WriteAttribute(CadEntityAttribute.Cad040, coordinate, false);
		}
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad040, cadCoordinationModel.InsertionUnitFactor);
	}

	protected override string GetEntityTypeName(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadFileWriter writer)
	{
		return ResourceStrings2.GetString(-923319533);
	}
}
