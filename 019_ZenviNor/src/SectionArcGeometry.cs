/*
 * Holds the state of one section arc: two angles in degrees, a scale, a mode, several flags, and
 * values derived from the angles. Setting either angle, or switching the object to active, reruns
 * UpdateDerivedValues. That method range-checks both angles and recomputes validity, the cosine
 * terms and a coefficient. Two static flags are shared by every instance. The derived values have
 * their own setters, so writing them directly is overwritten at the next recomputation.
 */
using System;

internal sealed class SectionArcGeometry
{
    internal SectionArcGeometry(bool active, double firstAngle)
    {
        // Defaults come first, so an inactive object starts valid and unlocked with index -1. Only
        // an active one gets its first angle checked and its derived values computed.
        this.SetCosineSquared(0.0);
        this.SetCosSecondAngle(0.0);
        this.SetCoefficient(0.0);
        this.SetIsValid(true);
        this.SetIsLocked(false);
        this.SetIndex(-1);
        this.SetArcType(0);
        if (active)
        {
            this.isActive = true;
            this.firstAngle = firstAngle;
            this.UpdateDerivedValues();
        }
    }

    internal static bool GetGlobalFlagA()
    {
        return SectionArcGeometry.globalFlagA;
    }

    internal static void SetGlobalFlagA(bool value)
    {
        SectionArcGeometry.globalFlagA = value;
    }

    internal static bool GetGlobalFlagB()
    {
        return SectionArcGeometry.globalFlagB;
    }

    internal static void SetGlobalFlagB(bool value)
    {
        SectionArcGeometry.globalFlagB = value;
    }

    internal bool GetIsScaled()
    {
        return this.isScaled;
    }

    internal void SetIsScaled(bool value)
    {
        this.isScaled = value;
    }

    internal suw GetArcType()
    {
        return this.arcType;
    }

    internal void SetArcType(suw value)
    {
        this.arcType = value;
    }

    internal int GetIndex()
    {
        return this.index;
    }

    internal void SetIndex(int value)
    {
        this.index = value;
    }

    internal bool GetIsClosed()
    {
        return this.isClosed;
    }

    internal void SetIsClosed(bool value)
    {
        this.isClosed = value;
    }

    internal double GetCoefficient()
    {
        return this.coefficient;
    }

    internal void SetCoefficient(double value)
    {
        this.coefficient = value;
    }

    internal double GetCosSecondAngle()
    {
        return this.cosSecondAngle;
    }

    internal void SetCosSecondAngle(double value)
    {
        this.cosSecondAngle = value;
    }

    internal double GetCosineSquared()
    {
        return this.cosineSquared;
    }

    internal void SetCosineSquared(double value)
    {
        this.cosineSquared = value;
    }

    internal bool GetIsActive()
    {
        return this.isActive;
    }

    internal void SetIsActive(bool value)
    {
        this.isActive = value;
        // Activating recomputes the derived values; deactivating leaves them as they were.
        if (this.isActive)
        {
            this.UpdateDerivedValues();
        }
    }

    internal bool GetIsLocked()
    {
        return this.isLocked;
    }

    internal void SetIsLocked(bool value)
    {
        this.isLocked = value;
    }

    internal bool GetIsValid()
    {
        return this.isValid;
    }

    internal void SetIsValid(bool value)
    {
        this.isValid = value;
    }

    internal double GetFirstAngle()
    {
        return this.firstAngle;
    }

    internal void SetFirstAngle(double value)
    {
        this.firstAngle = value;
        this.UpdateDerivedValues();
    }

    internal double GetSecondAngle()
    {
        return this.secondAngle;
    }

    internal void SetSecondAngle(double value)
    {
        this.secondAngle = value;
        this.UpdateDerivedValues();
    }

    internal double GetScale()
    {
        return this.scale;
    }

    internal void SetScale(double value)
    {
        this.scale = value;
        // Any positive scale marks the object as scaled; zero, negatives and the initial -1 leave
        // it unscaled.
        this.SetIsScaled(value > 0.0);
    }

    internal bool GetIsDirty()
    {
        return this.isDirty;
    }

    internal void SetIsDirty(bool value)
    {
        this.isDirty = value;
    }

    internal bool GetIsVisible()
    {
        return this.isVisible;
    }

    internal void SetIsVisible(bool value)
    {
        this.isVisible = value;
    }

    internal int GetMode()
    {
        return this.mode;
    }

    internal void SetMode(int value)
    {
        this.mode = value;
        // Modes outside 0 to 2 fall back to 0, so 3 or -1 both become 0.
        if (this.mode < 0 || this.mode > 2)
        {
            this.mode = 0;
        }
    }

    internal bool GetIsReversed()
    {
        return this.isReversed;
    }

    internal void SetIsReversed(bool value)
    {
        this.isReversed = value;
    }

    private void UpdateDerivedValues()
    {
        // Starts active and clears the flag if either angle is rejected below.
        this.isActive = true;
        // The first angle must lie between 0 and 60 degrees; 75, for example, is reset to 0 and
        // deactivates the object.
        if (this.firstAngle < 0.0 || this.firstAngle > 60.0)
        {
            this.firstAngle = 0.0;
            this.isActive = false;
        }
        // A second angle within the tolerance of zero is accepted. Otherwise it must lie between
        // 90 and 180, so 45 is reset to 0 and deactivates the object.
        if (Math.Abs(this.secondAngle) > Geometry2.alhf() && (this.secondAngle < 90.0 || this.secondAngle > 180.0))
        {
            this.secondAngle = 0.0;
            this.isActive = false;
        }
        // A locked object stays valid even when an angle was rejected.
        this.SetIsValid(this.GetIsLocked() || this.GetIsActive());
        // Holds the plain cosine for now; it is squared only at the end, after the coefficient has
        // used the unsquared value.
        this.SetCosineSquared(Math.Cos(this.GetFirstAngle() * 3.141592653589793 / 180.0));
        this.SetCosSecondAngle(Math.Cos(this.GetSecondAngle() * 3.141592653589793 / 180.0));
        // At a first angle of about 0 the cosine is 1, and the formula's denominator would vanish,
        // so the coefficient is set to 0.
        if (Math.Abs(this.GetCosineSquared() - 1.0) < Geometry2.alhf())
        {
            this.SetCoefficient(0.0);
        }
        else
        {
            // For a first angle of 60, the cosine is 0.5, so 0.475 times sqrt(1.5 / 0.5) equals
            // 0.475 times sqrt(3), about 0.823.
            this.SetCoefficient(0.475 * Math.Sqrt((1.0 + this.GetCosineSquared()) / (1.0 - this.GetCosineSquared())));
        }
        // Squared last, so a first angle of 60 leaves 0.25 stored here.
        this.SetCosineSquared(this.GetCosineSquared() * this.GetCosineSquared());
    }

    /// <summary>
    /// -1 marks no scale set, and SetScale's positive test treats it as unscaled.
    /// </summary>
    private double scale = -1.0;

    private bool isActive;

    private int mode;

    private double firstAngle;

    private double secondAngle;

    private static bool globalFlagA;

    private static bool globalFlagB;

    private bool isScaled;

    private suw arcType;

    private int index;

    private bool isClosed;

    private double coefficient;

    private double cosSecondAngle;

    private double cosineSquared;

    private bool isLocked;

    private bool isValid;

    private bool isDirty;

    private bool isVisible;

    private bool isReversed;
}
