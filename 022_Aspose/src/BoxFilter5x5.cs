/*
 * Sets up a rectangular blur whose 5 by 5 kernel weights all 25 pixels equally, each entry being
 * 1.
 */
using Aspose.PSD.Sources;

sealed class BoxFilter5x5 : RectangularBlurFilter
{
    #region ctor

    #region ctor1
    public BoxFilter5x5()
        : base(5, 5, 41, 10)
    {
        SetKernel(new int[,]
        {
            {1, 1, 1, 1, 1},
            {1, 1, 1, 1, 1},
            {1, 1, 1, 1, 1},
            {1, 1, 1, 1, 1},
            {1, 1, 1, 1, 1}
        });
    }
    #endregion

    #endregion
}
