/*
 * Maps two group codes, one per coordinate, onto a single 2D point property of a CAD object.
 * RegisterProperty enters this attribute under each nonzero code so it can be looked up by code.
 * Each later code value then goes through UpdateObjectContainer, which creates the point on first
 * use and sets the coordinate that matches the code.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// Represents 2D point attribute
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Cad2DPointAttribute : CadPropertyAttribute
    {
        private CadEntityAttribute _x;
        private CadEntityAttribute _y;
        protected Cad2DPointAttribute()
        {
        }

        public Cad2DPointAttribute(CadEntityAttribute x, CadEntityAttribute y, Cad.CadConsts.CadParameterType parameterType, string subClassName)
        {
            this.X = x;
            this.Y = y;
            this.SubClassName = subClassName;
            this.ParameterType = parameterType;
        }

        public CadEntityAttribute X { get => _x; set => _x = value; }
        public CadEntityAttribute Y { get => _y; set => _y = value; }

        internal override void RegisterProperty(IDictionary<CadEntityAttribute, CadPropertyAttribute> dict)
        {
            // A code already claimed by another property throws, so no code ever maps to two
            // handlers.
            if (dict.ContainsKey(this.X) || dict.ContainsKey(this.Y))
            {
                throw new NotImplementedException();
            }
            // A zero code means the coordinate is not bound, so it gets no entry.
            if (this.X != 0)
                dict.Add(this.X, this);
            if (this.Y != 0)
                dict.Add(this.Y, this);
        }

        internal override void UpdateObjectContainer(ICadObjectContainer container, CadCodeValue code)
        {
            Cad2DPoint point = (Cad2DPoint)this.PropertyInfo.GetValue(container);
            // The first code seen for this point creates it and stores it back, so later X or Y
            // codes update the same instance.
            if (point == null)
            {
                point = new Cad2DPoint();
                this.PropertyInfo.SetValue(container, point);
            }
            if (this.X == code.Attribute)
            {
                point.X = code.GetDoubleValue();
            }
            else if (this.Y == code.Attribute)
            {
                point.Y = code.GetDoubleValue();
            }
            else
            {
                throw new NotImplementedException();
            }
        }
    }
}
