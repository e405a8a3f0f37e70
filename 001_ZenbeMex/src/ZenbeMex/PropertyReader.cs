/*
 * Typed read access to a property store: every getter fetches one PropertyKey2 entry through the
 * base GetValue and casts it to a fixed type. There is no conversion or default, so each key must
 * already hold a boxed value of exactly the type its getter expects. Width, scale, skew, rotation,
 * duration and OffsetX are read as double, while Count, OffsetY and OpacityLevel are read as int.
 * Flags such as Enabled, Locked and Hidden are read as bool.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZenbeMex
{
    internal sealed class PropertyReader : SettingsAccessorBase
    {
        public PropertyReader(PropertyStore2 destroyer)
            : base(destroyer)
        {
        }

        internal AxisPosition GetPen()
        {
            // A direct cast from object is an unboxing or reference conversion, so a value of
            // another type stored under the key throws InvalidCastException.
            return (AxisPosition)GetValue(PropertyKey2.Pen);
        }

        internal double GetWidth()
        {
            // Unboxing requires the exact type: a boxed int 2 stored under Width throws here and
            // is not converted to 2.0. A null value under any value-type key throws
            // NullReferenceException.
            return (double)GetValue(PropertyKey2.Width);
        }

        internal bool IsEnabled()
        {
            return (bool)GetValue(PropertyKey2.Enabled);
        }

        internal int GetCount()
        {
            return (int)GetValue(PropertyKey2.Count);
        }

        internal double GetOffsetX()
        {
            return (double)GetValue(PropertyKey2.OffsetX);
        }

        internal int GetOffsetY()
        {
            return (int)GetValue(PropertyKey2.OffsetY);
        }

        internal StaggerMode GetShape()
        {
            return (StaggerMode)GetValue(PropertyKey2.Shape);
        }

        internal double GetScaleX()
        {
            return (double)GetValue(PropertyKey2.ScaleX);
        }

        internal double GetScaleY()
        {
            return (double)GetValue(PropertyKey2.ScaleY);
        }

        internal double GetRotation()
        {
            return (double)GetValue(PropertyKey2.Rotation);
        }

        internal double GetSkewX()
        {
            return (double)GetValue(PropertyKey2.SkewX);
        }

        internal double GetSkewY()
        {
            return (double)GetValue(PropertyKey2.SkewY);
        }

        internal int GetOpacityLevel()
        {
            return (int)GetValue(PropertyKey2.OpacityLevel);
        }

        internal bool IsLocked()
        {
            return (bool)GetValue(PropertyKey2.Locked);
        }

        internal bool IsSelected()
        {
            return (bool)GetValue(PropertyKey2.Selected);
        }

        internal bool IsHidden()
        {
            return (bool)GetValue(PropertyKey2.Hidden);
        }

        internal bool IsFrozen()
        {
            return (bool)GetValue(PropertyKey2.Frozen);
        }

        internal bool IsPrinting()
        {
            return (bool)GetValue(PropertyKey2.Printing);
        }

        internal bool IsTemplate()
        {
            return (bool)GetValue(PropertyKey2.Template);
        }

        internal TickPlacement GetStyle()
        {
            return (TickPlacement)GetValue(PropertyKey2.Style);
        }

        internal bool IsAnimated()
        {
            return (bool)GetValue(PropertyKey2.Animated);
        }

        internal double GetDuration()
        {
            return (double)GetValue(
                PropertyKey2.Duration);
        }
    }
}
