using ZenviNor;using ZenviNor.FileFormats.Ifc;internal interface IIfcSelectHolder:IPresentationStyle,IIfcEntity,IDrawingEntity{IIfcSelectHolder2 GetSelect();IfcSelect GetSelectCollection();}
