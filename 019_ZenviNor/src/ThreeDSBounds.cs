/*
 * Provides a lazily computed 3D bounding box for a 3DS image. Whichever of GetMinimum, GetMaximum
 * or IsValid runs first has the image's scene Calculate its extents, copies them into the two
 * corner vectors and sets the cached flag, so later calls reuse the stored results. The box counts
 * as valid only when all six coordinates are finite and not at a float extreme.
 */
using System;
using ZenviNor.FileFormats.ThreeDS;

internal sealed class ThreeDSBounds : IRangeSet
{
    private Vector3D2 minimum;
    private Vector3D2 maximum;
    private bool isValid;
    private bool isCalculated;
    private ThreeDSImage image;
    private int childCount;

    public ThreeDSBounds(ThreeDSImage objThreeDSImage, int iNumChildren)
        : this()
    {
        this.image = objThreeDSImage;
        this.childCount = iNumChildren;
    }

    private ThreeDSBounds()
    {
        this.isCalculated = false;
        SetMinimum(Vector3D2.eqis);
        SetMaximum(Vector3D2.eqis);
    }

    public Vector3D2 GetMinimum()
    {
        if (!this.isCalculated)
        {
            CalculateBounds();
            this.isCalculated = true;
        }

        return this.minimum;
    }

    private void SetMinimum(Vector3D2 value)
    {
        this.minimum = value;
    }

    public Vector3D2 GetMaximum()
    {
        if (!this.isCalculated)
        {
            CalculateBounds();
            this.isCalculated = true;
        }

        return this.maximum;
    }

    private void SetMaximum(Vector3D2 value)
    {
        this.maximum = value;
    }

    public bool IsValid()
    {
        if (!this.isCalculated)
        {
            CalculateBounds();
            this.isCalculated = true;
        }

        return this.isValid;
    }

    private void SetIsValid(bool value)
    {
        this.isValid = value;
    }

    private bool IsFiniteValue(float dMaxMin)
    {
        if (float.IsInfinity(dMaxMin))
        {
            return false;
        }

        if (float.IsNaN(dMaxMin))
        {
            return false;
        }

        // Exact float.MinValue or float.MaxValue also count as non-finite, so a coordinate left at
        // either extreme makes the box invalid.
        if (float.MinValue == dMaxMin)
        {
            return false;
        }

        return float.MaxValue != dMaxMin;
    }

    private void CalculateBounds()
    {
        if (this.isCalculated)
        {
            return;
        }

        ThreeDsImageExporter objBoundBox = this.image.GetScene();
        // Calculate runs before the six getters are read so the copied corners reflect the scene's
        // current extents.
        objBoundBox.Calculate();

        this.minimum = new Vector3D2((double)(objBoundBox.GetMinX()), (double)(objBoundBox.GetMinY()), (double)(objBoundBox.GetMinZ()));
        this.maximum = new Vector3D2((double)(objBoundBox.GetMaxX()), (double)(objBoundBox.GetMaxY()), (double)(objBoundBox.GetMaxZ()));

        this.isValid = IsFiniteValue(objBoundBox.GetMinX()) && (IsFiniteValue(objBoundBox.GetMinY()) && IsFiniteValue(objBoundBox.GetMinZ()) && IsFiniteValue(objBoundBox.GetMaxX()) && IsFiniteValue(objBoundBox.GetMaxY()) && IsFiniteValue(objBoundBox.GetMaxZ()));
    }

    public void Clear()
    {
    }

    public void Resize(int iSurfaceTotalCount)
    {
    }

    public bool Contains(double nTotalSurfaceBoundingBoxCounter)
    {
        // Matches only values within 1E-4 of -1E+20 or +1E+20; at that magnitude adjacent doubles
        // lie thousands apart, so in practice only exactly ±1E+20 returns true, and 0 returns
        // false.
        if (Math.Abs(nTotalSurfaceBoundingBoxCounter + 1E+20) < 9.99999974737875E-05)
        {
            return true;
        }

        return (Math.Abs(nTotalSurfaceBoundingBoxCounter - 1E+20) < 9.99999974737875E-05);
    }
}
