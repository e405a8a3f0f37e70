using ZenviNor.Primitives;internal interface IPointProvider:IMeshElement,IContextFactory,IIgesDrawableSource,DrawableBase{Point3D GetPoint();}
