/*
 * Moves a three-component point onto a curve given by a CurveEvaluator unless the predicate
 * already accepts it. The point is first passed through ColorSpace.v and ColorSpace.d, and its
 * angle is taken against the curve's reference value. A halving search over leftBounder then finds
 * one curve sample just below and one just above that angle. The point is replaced by the
 * intersection of the line through those samples with the line through the point, and the
 * ColorSpace calls run again before the result is copied back.
 */
using System;

internal sealed class CalibrationFitter : RefinerBase
{
    public CalibrationFitter()
    {
    }
    public void FitLine(float[] point, FloatArrayPredicate contourItem, CurveEvaluator evolvent)
    {
        // A point the predicate accepts is left untouched. This check comes before the null test,
        // so a null evolvent only throws for points that need fitting.
        if (contourItem.Invoke(point))
            return;

        if (evolvent == null)
        {
            throw new ArgumentNullException("Значение для раневментной развертки отсутствует");
        }

        // Only the first three components are used and written back, and a shorter point array
        // makes Array.Copy throw.
        float[] tmp = new float[3];
        System.Array.Copy(point, tmp, tmp.Length);
        ColorSpace.v(tmp);

        ColorSpace.d(tmp, tmp);

        // The angle is in degrees, taken from the vector (wJiFd(tmp[2]) - tmp[0], tmp[1]). Each
        // curve sample's angle in the loop is compared against it.
        float angleSrc = (float)(System.Math.Atan2(tmp[1], evolvent.wJiFd(tmp[2]) - tmp[0]) * 180d / System.Math.PI);

        float distanceLeft = -1;
        float coordDistanceLeft = -1;
        float distanceRight = -1;
        float coordDistansceRight = -1;


        float newBounder = evolvent.wJiFd(tmp[2]);
        float leftBounder = tmp[0];
        float rightBounder = evolvent.wJiFd(tmp[2], leftBounder);

        // A negative first sample ends the method with the point unchanged.
        if (rightBounder < 0)
            return;

        while (true)
        {
            // The sign of angleDelta picks the direction, and each pass moves leftBounder half the
            // distance back toward its previous position. From leftBounder 2 and newBounder 10, a
            // non-positive delta gives 6, and a positive delta next gives 4.
            double angleDelta = (float)System.Math.Atan2(rightBounder, evolvent.wJiFd(tmp[2]) - leftBounder) * 180d / System.Math.PI - angleSrc;
            if (angleDelta <= 0)
            {

                // Момент полного совпадения
                if (System.Math.Abs(angleDelta) <= PrecisionFactorFactory.WIDTH_HEIGHT_MIN)
                {
                    // A match within WIDTH_HEIGHT_MIN on the non-positive side is kept as the left
                    // sample, and the loop ends once both sides hold one.
                    distanceLeft = rightBounder;
                    coordDistanceLeft = leftBounder;

                    if (distanceRight >= 0)
                        break; // Выходим если нашли пару
                }

                float tmpLeftBounder = leftBounder;

                // Поворачиваемся в лево чтобы найти следующие границы
                leftBounder += System.Math.Abs(newBounder - leftBounder) / 2;
                newBounder = tmpLeftBounder;
            }
            else
            {
                // Момент полного совпадения
                if (System.Math.Abs(angleDelta) <= PrecisionFactorFactory.WIDTH_HEIGHT_MIN)
                {
                    distanceRight = rightBounder;
                    coordDistansceRight = leftBounder;

                    if (distanceLeft >= 0)
                        break; // Выходим если нашли пару
                }

                float tmpLeftBounder = leftBounder;

                // Поворачиваемся вправо чтобы найти следующие границы
                leftBounder -= System.Math.Abs(newBounder - leftBounder) / 2; ;
                newBounder = tmpLeftBounder;
            }

            rightBounder = evolvent.wJiFd(tmp[2], leftBounder);
        }

        // Построение точки
        double angleSrcToCoordinate = (evolvent.wJiFd(tmp[2]) - tmp[0]) / (0d - tmp[1]);
        // With the slope from the line above, x = slope * y + offsetSrc passes through the point
        // and through (wJiFd(tmp[2]), 0).
        double offsetSrc = tmp[0] - angleSrcToCoordinate * tmp[1];
        // This is the slope of the line through the two stored samples, coordinate against
        // distance. The next two lines solve both line equations for their common y and then x.
        double angleConverted = (coordDistanceLeft - coordDistansceRight) / (distanceLeft - distanceRight);
        double point_tmp_y = (coordDistanceLeft - angleConverted * distanceLeft - offsetSrc) / (angleSrcToCoordinate - angleConverted);
        double point_tmp_x = angleSrcToCoordinate * point_tmp_y + offsetSrc;

        // Возврат из сырой позиции
        tmp[0] = (float)point_tmp_x;
        tmp[1] = (float)point_tmp_y;

        ColorSpace.v(tmp, tmp);
        ColorSpace.d(tmp);

        System.Array.Copy(tmp, point, tmp.Length);
    }

    private static class PrecisionFactorFactory
    {
        /// <summary>
        /// 50 * 0.0001 gives a tolerance of 0.005 degrees for angleDelta.
        /// </summary>
        public const float WIDTH_HEIGHT_MIN = 50 * 0.0001f;
    }
}
