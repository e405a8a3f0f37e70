internal sealed partial class RotateFlipDispatcher : IImageTransformer
{
	/// <summary>
	/// Picks one of eight vector factories from the rotate-flip value and builds a vector from x
	/// and y with it. The enum values come in equivalent pairs, such as no rotation with no flip
	/// and a 180-degree rotation flipped on both axes, which give the same image transform, so each
	/// pair shares one factory.
	/// </summary>
	public ToleranceValue Apply(ZenviNor.RotateFlipType rotateFlipType, float x, float y)
	{
		IVectorFactory factory;
		switch (rotateFlipType)
		{
		case ZenviNor.RotateFlipType.RotateNoneFlipNone:
		case ZenviNor.RotateFlipType.Rotate180FlipXY:
			factory = new GeometryFactory();
			break;
		case ZenviNor.RotateFlipType.Rotate180FlipNone:
		case ZenviNor.RotateFlipType.RotateNoneFlipXY:
			factory = new GraphicsPrimitiveFactory();
			break;
		case ZenviNor.RotateFlipType.Rotate180FlipX:
		case ZenviNor.RotateFlipType.RotateNoneFlipY:
			factory = new TransformFactory2();
			break;
		case ZenviNor.RotateFlipType.RotateNoneFlipX:
		case ZenviNor.RotateFlipType.Rotate180FlipY:
			factory = new TransformFactory3();
			break;
		case ZenviNor.RotateFlipType.Rotate270FlipNone:
		case ZenviNor.RotateFlipType.Rotate90FlipXY:
			factory = new RotationTransformProvider();
			break;
		case ZenviNor.RotateFlipType.Rotate270FlipX:
		case ZenviNor.RotateFlipType.Rotate90FlipY:
			factory = new RotateFlipTransformFactory();
			break;
		case ZenviNor.RotateFlipType.Rotate90FlipNone:
		case ZenviNor.RotateFlipType.Rotate270FlipXY:
			factory = new TransformFactory();
			break;
		case ZenviNor.RotateFlipType.Rotate90FlipX:
		case ZenviNor.RotateFlipType.Rotate270FlipY:
			factory = new MatrixFactory();
			break;
		// Values outside the sixteen named cases fall back to the same factory as
		// RotateNoneFlipNone.
		default:
			factory = new GeometryFactory();
			break;
		}
		// A new factory is created on each call, and nothing is cached.
		return factory.CreateVector(x, y);
	}

	/// <summary>
	/// Uses the same pairing as the overload above but returns the factory's GetBounds result
	/// instead of a vector. Both switches must stay in step when a mapping changes.
	/// </summary>
	public Transform2 Apply(ZenviNor.RotateFlipType rotateFlipType)
	{
		IVectorFactory factory;
		switch (rotateFlipType)
		{
		case ZenviNor.RotateFlipType.RotateNoneFlipNone:
		case ZenviNor.RotateFlipType.Rotate180FlipXY:
			factory = new GeometryFactory();
			break;
		case ZenviNor.RotateFlipType.Rotate180FlipNone:
		case ZenviNor.RotateFlipType.RotateNoneFlipXY:
			factory = new GraphicsPrimitiveFactory();
			break;
		case ZenviNor.RotateFlipType.Rotate180FlipX:
		case ZenviNor.RotateFlipType.RotateNoneFlipY:
			factory = new TransformFactory2();
			break;
		case ZenviNor.RotateFlipType.RotateNoneFlipX:
		case ZenviNor.RotateFlipType.Rotate180FlipY:
			factory = new TransformFactory3();
			break;
		case ZenviNor.RotateFlipType.Rotate270FlipNone:
		case ZenviNor.RotateFlipType.Rotate90FlipXY:
			factory = new RotationTransformProvider();
			break;
		case ZenviNor.RotateFlipType.Rotate270FlipX:
		case ZenviNor.RotateFlipType.Rotate90FlipY:
			factory = new RotateFlipTransformFactory();
			break;
		case ZenviNor.RotateFlipType.Rotate90FlipNone:
		case ZenviNor.RotateFlipType.Rotate270FlipXY:
			factory = new TransformFactory();
			break;
		case ZenviNor.RotateFlipType.Rotate90FlipX:
		case ZenviNor.RotateFlipType.Rotate270FlipY:
			factory = new MatrixFactory();
			break;
		default:
			factory = new GeometryFactory();
			break;
		}
		return factory.GetBounds();
	}
}
