using ZenviNor;using ZenviNor.FileFormats.Ifc;internal interface IIfcContainerItem:IProfileDefinition,IIfcEntity,IDrawingEntity{ICurve GetOwner();}
