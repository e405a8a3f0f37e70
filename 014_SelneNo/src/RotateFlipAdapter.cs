/// <summary>
/// Maps each RotateFlipType onto one of eight FactoryBase transformations, then asks that
/// transformation either for a point at (x, y) or for a matrix. Both methods share the same
/// mapping, in which every transformation serves two enum values whose rotation and flip give the
/// same result, such as RotateNoneFlipNone and Rotate180FlipXY. Values outside the sixteen listed
/// cases fall back to FlipYTransform, the one used for no rotation and no flip.
/// </summary>
[Tag]
internal sealed class RotateFlipAdapter : IFlipRotator {

    public PaperSettings CreateTransform(SelneNo.RotateFlipType rotateFlipType, float x, float y) {
        FactoryBase transformation;
        // Each case pair joins a rotation with its equivalent: a 180-degree turn plus flipping
        // both axes cancels out, so Rotate180FlipXY shares the no-rotation, no-flip
        // transformation.
        switch (rotateFlipType) {
            case SelneNo.RotateFlipType.RotateNoneFlipNone:
            case SelneNo.RotateFlipType.Rotate180FlipXY:
                transformation = new FlipYTransform();
                break;
            case SelneNo.RotateFlipType.Rotate180FlipNone:
            case SelneNo.RotateFlipType.RotateNoneFlipXY:
                transformation = new ShapeFactory4();
                break;
            case SelneNo.RotateFlipType.Rotate180FlipX:
            case SelneNo.RotateFlipType.RotateNoneFlipY:
                transformation = new MatrixFactory3();
                break;
            case SelneNo.RotateFlipType.RotateNoneFlipX:
            case SelneNo.RotateFlipType.Rotate180FlipY:
                transformation = new GeometryFactory();
                break;
            // For quarter turns the pairing crosses over: Rotate270FlipNone matches Rotate90FlipXY
            // because flipping both axes adds another 180-degree turn.
            case SelneNo.RotateFlipType.Rotate270FlipNone:
            case SelneNo.RotateFlipType.Rotate90FlipXY:
                transformation = new Rotate270Transform();
                break;
            case SelneNo.RotateFlipType.Rotate270FlipX:
            case SelneNo.RotateFlipType.Rotate90FlipY:
                transformation = new RotationTransformFactory();
                break;
            case SelneNo.RotateFlipType.Rotate90FlipNone:
            case SelneNo.RotateFlipType.Rotate270FlipXY:
                transformation = new Rotate270Transform2();
                break;
            case SelneNo.RotateFlipType.Rotate90FlipX:
            case SelneNo.RotateFlipType.Rotate270FlipY:
                transformation = new TransformFactory();
                break;            
            // An unlisted enum value does not throw; it gets the same transformation as
            // RotateNoneFlipNone.
            default:
                transformation = new FlipYTransform();
                break;
        }

        return transformation.CreatePoint(x, y);
    }

    /// <summary>
    /// The switch repeats the one in CreateTransform, so a mapping changed in only one method would
    /// make the matrix disagree with the point result for the same enum value.
    /// </summary>
    public TransformMatrix CreateMatrix(SelneNo.RotateFlipType rotateFlipType) {
        FactoryBase transformation;
        switch (rotateFlipType) {
            case SelneNo.RotateFlipType.RotateNoneFlipNone:
            case SelneNo.RotateFlipType.Rotate180FlipXY:
                transformation = new FlipYTransform();
                break;
            case SelneNo.RotateFlipType.Rotate180FlipNone:
            case SelneNo.RotateFlipType.RotateNoneFlipXY:
                transformation = new ShapeFactory4();
                break;
            case SelneNo.RotateFlipType.Rotate180FlipX:
            case SelneNo.RotateFlipType.RotateNoneFlipY:
                transformation = new MatrixFactory3();
                break;
            case SelneNo.RotateFlipType.RotateNoneFlipX:
            case SelneNo.RotateFlipType.Rotate180FlipY:
                transformation = new GeometryFactory();
                break;
            case SelneNo.RotateFlipType.Rotate270FlipNone:
            case SelneNo.RotateFlipType.Rotate90FlipXY:
                transformation = new Rotate270Transform();
                break;
            case SelneNo.RotateFlipType.Rotate270FlipX:
            case SelneNo.RotateFlipType.Rotate90FlipY:
                transformation = new RotationTransformFactory();
                break;
            case SelneNo.RotateFlipType.Rotate90FlipNone:
            case SelneNo.RotateFlipType.Rotate270FlipXY:
                transformation = new Rotate270Transform2();
                break;
            case SelneNo.RotateFlipType.Rotate90FlipX:
            case SelneNo.RotateFlipType.Rotate270FlipY:
                transformation = new TransformFactory();
                break;            
            default:
                transformation = new FlipYTransform();
                break;
        }

        // No coordinates are passed here, so the matrix depends only on the enum value.
        return transformation.CreateMatrix();
    }
}
