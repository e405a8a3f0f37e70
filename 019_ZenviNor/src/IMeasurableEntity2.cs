using ZenviNor;using ZenviNor.FileFormats.Ifc;internal interface IMeasurableEntity2:IRangeSpan,ICurve,IGeometricItem,IIfcCollectionOwner,IIfcEntity,IDrawingEntity{double GetMeasure();}
