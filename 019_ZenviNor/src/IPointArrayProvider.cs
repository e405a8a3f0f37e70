using ZenviNor.Primitives;internal interface IPointArrayProvider:IMeshElement,IContextFactory,IMeasurable{Point3D GetOrigin();double[,]GetMatrix();}
