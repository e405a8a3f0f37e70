/*
 * Base for operations applied to a Tensor<T>. The constructor rejects a non-positive width or
 * height and a negative imageLevelsNum. For subclasses, GetRows, GetColumns and GetPadding return
 * width, height and imageLevelsNum respectively.
 */
using System;

internal abstract class GridOperation<T> where T : struct {
    internal abstract void Apply(Tensor<T> tensor);

    protected GridOperation(int width, int height, int imageLevelsNum) {
        if (width <= 0 || height <= 0) {
            throw new ArgumentException(StringTable.cgza(1247129150));
        }
        if (imageLevelsNum < 0) {
            throw new ArgumentException(StringTable.cgza(1247129046));
        }

        this.width = width;
        this.height = height;
        this.imageLevelsNum = imageLevelsNum;
    }

    protected int GetRows() {
        return width;
    }

    protected int GetColumns() {
        return height;
    }

    protected int GetPadding() {
        return imageLevelsNum;
    }

    private readonly int width;
    private readonly int height;
    private readonly int imageLevelsNum;
}
