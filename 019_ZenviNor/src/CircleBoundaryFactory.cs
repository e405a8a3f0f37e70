/*
 * Converts a parametric entity into exactly one arc geometry item, wrapped in an ItemCollections
 * for the caller.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Wipeout;
using ZenviNor.FileFormats.Cad.CadObjects.Solid;
using ZenviNor.FileFormats.Cad.CadObjects.Spline;
using ZenviNor.FileFormats.Cad.CadObjects.Entities;
using ZenviNor.FileFormats.Cad.CadObjects.Tables;
using ZenviNor.FileFormats.Cad.CadObjects.Tables.Classes;
using ZenviNor.FileFormats.Cad.CadObjects.Clasees;
using ZenviNor.FileFormats.Cad.CadObjects.HatchEdgePaths;
using ZenviNor.FileFormats.Cad.CadObjects.HatchPatternDefinitionLines;
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.Common.Utils;
using ZenviNor;
using ZenviNor.Primitives;
using ZenviNor.FileFormats.Cad.CadEntities;
using ZenviNor.FileFormats.Cad.CadSupportedObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionaries;
using ZenviNor.FileFormats.Cad.CadObjects.Image;

internal sealed class CircleBoundaryFactory : IEntityConverter2
{
	public ItemCollections Convert(IIfcCollectionOwner entity)
	{
		// The cast throws InvalidCastException when the owner does not implement
		// IParametricEntity, since there is no type check first.
		IParametricEntity parametric = (IParametricEntity)entity;
		// Position X and Y and the start and end parameters are passed straight through, while the
		// last two arguments are always the constants 0.0 and 360.0 whatever the entity holds.
		return new ItemCollections(new List<IRelatedItems>
		{
			new ArcGeometry5(parametric.GetPositionX(), parametric.GetPositionY(), parametric.GetStartParam(), parametric.GetEndParam(), 0.0, 360.0)
		});
	}
}
