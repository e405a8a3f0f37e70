/*
 * Extends the 2D point mapping with a third group code for Z and fills a Cad3DPoint property
 * instead. Registration reuses the base entries for X and Y, then adds Z. Each incoming code value
 * sets the coordinate whose code it matches.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// Represents 3D point attribute
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Cad3DPointAttribute : Cad2DPointAttribute
    {
        private CadEntityAttribute _z;
        private bool _explodes;
        public Cad3DPointAttribute(CadEntityAttribute x, CadEntityAttribute y, CadEntityAttribute z, Cad.CadConsts.CadParameterType parameterType, string subClassName, bool explodes = false)
            : base(x, y, parameterType, subClassName)
        {
            this.Z = z;
            this.Explodes = explodes;
        }
        /// <summary>
        /// Builds a Z-only mapping. X and Y keep their default, which equals 0, so the base
        /// registration skips them and only Z is entered.
        /// </summary>
        public Cad3DPointAttribute(CadEntityAttribute z, Cad.CadConsts.CadParameterType parameterType, string subClassName)
        {
            this.ParameterType = parameterType;
            this.SubClassName = subClassName;
            this.Z = z;
        }

        public CadEntityAttribute Z { get => _z; set => _z = value; }
        public bool Explodes { get => _explodes; set => _explodes = value; }

        internal override void RegisterProperty(IDictionary<CadEntityAttribute, CadPropertyAttribute> dict)
        {
            base.RegisterProperty(dict);
            if (dict.ContainsKey(this.Z))
            {
                throw new NotImplementedException();
            }
            // This runs after the base step, so a Z equal to X or Y is caught by the check above
            // and throws.
            dict.Add(this.Z, this);
        }

        internal override void UpdateObjectContainer(ICadObjectContainer container, CadCodeValue code)
        {
            // The property must hold a Cad3DPoint or null. A point made on first use is stored
            // back, so X, Y and Z codes that arrive separately fill one instance.
            Cad3DPoint point = (Cad3DPoint)this.PropertyInfo.GetValue(container);
            if (point == null)
            {
                point = new Cad3DPoint();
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
            else if (this.Z == code.Attribute)
            {
                point.Z = code.GetDoubleValue();
            }
            else
            {
                throw new NotImplementedException();
            }
        }
    }
}
