using ZenviNor;using ZenviNor.FileFormats.Ifc;internal interface IIfcSelectCollection:IGeometricItem,IIfcCollectionOwner,IIfcEntity,IDrawingEntity{IfcCollection<IIfcSelect>GetItems();}
