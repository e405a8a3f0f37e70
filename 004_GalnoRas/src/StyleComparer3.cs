/*
 * Compares the styles of two ComparisonNode3 objects and returns the style changes found as
 * StyleChangeInfo entries. CompareStyles wraps CollectStyleChanges and turns any exception into a
 * logged ComparisonException6. CollectStyleChanges puts both nodes' style targets and an empty
 * change list into a ComparisonState, then runs that state's bdhl through BoolArrays.RunSafely.
 * HasShapeChanged applies a 3 percent position tolerance before comparing properties by
 * reflection, and AreValidDoubles checks that two values are non-NaN doubles.
 */
using GalnoRas.Comparison.Result;
using System;
using System.Collections.Generic;
using System.Reflection;

internal sealed partial class StyleComparer3
{
    public List<StyleChangeInfo> CompareStyles(ComparisonNode3 a, ComparisonNode3 b)
        {
            List<StyleChangeInfo> result;
            try
            {
                result = StyleComparer3.CollectStyleChanges(a, b);
            }
            catch (Exception ex)
            {
                // The original exception is logged with this type's name as a prefix and then
                // replaced. The new exception is built without arguments, so callers do not
                // receive the original details.
                LoggerHub.LogError(GetType().Name + ": ", ex);
                throw new ComparisonException6();
            }
            return result;
        }
        
        public static List<StyleChangeInfo> CollectStyleChanges(ComparisonNode3 a, ComparisonNode3 b) 
        {
            StyleComparer3.ComparisonState a2 = new StyleComparer3.ComparisonState();
            // The list exists before the null checks, so when either style target is null an empty
            // list is returned instead of null.
            a2.Changes = new List<StyleChangeInfo>();
            a2.FirstSource = a.ReadStyleTarget();
            a2.SecondSource = b.ReadStyleTarget();
            if (a2.FirstSource != null)
            {
                if (a2.SecondSource != null)
                {
                    // Runs only when both sources are present. Any entries appear in the shared
                    // Changes list on the state.
                    BoolArrays.RunSafely(new BoolArrays.SafeAction(a2.bdhl));
                }
            }
            return a2.Changes;
        }

        private static bool HasShapeChanged(object a, object b)
        {
            IGeometry shape = a as IGeometry;
            if (shape == null)
            {
                // Returns false, meaning no change, when either value is not an IGeometry.
                return false;
            }
            IGeometry obj = b as IGeometry;
            if (obj == null)
            {
                return false;
            }
            // The tolerance is 3 percent of the first shape's own offset on each side. With
            // OffsetX 200 the accepted range is 194 to 206. With an offset of 0 the range shrinks
            // to exactly 0, so any nonzero offset in b counts as moved.
            double num = ((IPositionable)shape).OffsetX() + Math.Abs(((IPositionable)shape).OffsetX() * 0.03);
            double num2 = ((IPositionable)shape).OffsetX() - Math.Abs(((IPositionable)shape).OffsetX() * 0.03);
            double num3 = ((IPositionable)shape).OffsetY() + Math.Abs(((IPositionable)shape).OffsetY() * 0.03);
            double num4 = ((IPositionable)shape).OffsetY() - Math.Abs(((IPositionable)shape).OffsetY() * 0.03);
            if (BoolArrays.AllTrue(new bool[]
            {
                num2 <= ((IPositionable)obj).OffsetX(),
                ((IPositionable)obj).OffsetX() <= num,
                num4 <= ((IPositionable)obj).OffsetY(),
                ((IPositionable)obj).OffsetY() <= num3
            }))
            {
                // Within tolerance, every public property read from the first shape's type is
                // compared by value. The first difference that is not PinX or PinY reports a
                // change.
                PropertyInfo[] properties = shape.GetType().GetProperties();
                foreach (PropertyInfo propertyInfo in properties)
                {
                    object b2 = propertyInfo.GetGetMethod().Invoke(shape, new object[0]);
                    object b3 = propertyInfo.GetGetMethod().Invoke(obj, new object[0]);
                    if (BoolArrays.AllTrue(new bool[] { !object.Equals(b2, b3), !propertyInfo.Name.Equals("PinX"), !propertyInfo.Name.Equals("PinY") }))
                    {
                        return true;
                    }
                }
            }
            else
            {
                // An offset outside the tolerance band counts as a change without any property
                // comparison.
                return true;
            }
            return false;
        }

        private static bool AreValidDoubles(object a, object b)
        {
            // Only boxed doubles pass this check, so a boxed int or float returns false. After
            // that, both values must also be non-NaN.
            if (!(a is double))
            {
                return false;
            }
            if (!(b is double))
            {
                return false;
            }
            if (double.IsNaN(Convert.ToDouble(a)))
            {
                return false;
            }
            return !double.IsNaN(Convert.ToDouble(b));
        }
        
        private sealed partial class ComparisonState 
        {
            public ChartTitleStyle FirstSource;
            public ChartTitleStyle SecondSource;
            public List<StyleChangeInfo> Changes;
        }
}
