/*
 * Stores a facet normal as three float components, settable through internal accessors only.
 */
using System;using ZenviNor;using ZenviNor.FileFormats.Cad;using ZenviNor.FileFormats.Cad.CadObjects;using ZenviNor.FileFormats.Stl.StlObjects;namespace ZenviNor.FileFormats.Stl.StlObjects
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class NormalDataUnit
    {
        private float x;
        private float y;
        private float z;
        /// <summary>
        /// The components are stored as given, with no normalisation or zero-length check, so (0,
        /// 0, 2) stays (0, 0, 2).
        /// </summary>
        public NormalDataUnit(float i, float j, float k)
        {
            x = i;
            y = j;
            z = k;
        }
        internal float GetX()
        {
            return x;
        }
        internal void SetX(float value)
        {
            x = value;
        }
        internal float GetY()
        {
            return y;
        }
        internal void SetY(float value)
        {
            y = value;
        }
        internal float GetZ()
        {
            return z;
        }
        internal void SetZ(float value)
        {
            z = value;
        }
    }
}
