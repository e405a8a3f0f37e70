/// <summary>
/// Three Apply overloads share one RotateFlipType: transform an image, map width and height, or
/// return the transform.
/// </summary>
internal interface IImageTransformer{void Apply(ZenviNor.RotateFlipType rotateFlipType,ZenviNor.Image image);ToleranceValue Apply(ZenviNor.RotateFlipType rotateFlipType,float width,float height);Transform2 Apply(ZenviNor.RotateFlipType rotateFlipType);}
