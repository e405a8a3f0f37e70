using System;
using System.Collections.Generic;
using System.Reflection;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// Base for attributes that map one property to coded drawing values. Only one may sit on a
    /// property, so each property has a single way to be filled and registered.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class CadPropertyAttribute : Attribute
    {
        private CadConsts.CadParameterType parameterType;
        private string subClassName;
        private bool hasDefaultValue;
        /// <summary>
        /// Not set by the constructors; it must be assigned before UpdateObjectContainer is called,
        /// since every subclass reads or writes through it.
        /// </summary>
        private PropertyInfo propertyInfo;

        /// <summary>
        /// Gets or sets the type of the parameter.
        /// </summary>
        /// <value>
        /// The type of the parameter.
        /// </value>
        public CadConsts.CadParameterType ParameterType {
            get { return this.parameterType; }
            set { this.parameterType = value; }
        }

        /// <summary>
        /// Gets or sets the name of the sub class.
        /// </summary>
        /// <value>
        /// The name of the sub class.
        /// </value>
        public string SubClassName
        {
            get { return this.subClassName; }
            set { this.subClassName = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CadPropertyAttribute"/> has default value.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if has default value; otherwise, <c>false</c>.
        /// </value>
        public bool HasDefaultValue
        {
            get { return this.hasDefaultValue; }
            set { this.hasDefaultValue = value; }
        }

        /// <summary>
        /// Gets or sets the property information.
        /// </summary>
        /// <value>
        /// The property info.
        /// </value>
        public PropertyInfo PropertyInfo
        {
            get { return this.propertyInfo; }
            set { this.propertyInfo = value; }
        }

        /// <summary>
        /// Called once per read code value; the subclass decides how the raw value is converted and
        /// stored on the container.
        /// </summary>
        internal abstract void UpdateObjectContainer(ICadObjectContainer container, CadCodeValue codeValue);
        /// <summary>
        /// Adds every code this attribute handles to the shared map, so a code read later can find
        /// its property.
        /// </summary>
        internal abstract void RegisterProperty(IDictionary<CadEntityAttribute, CadPropertyAttribute> entityAttributesToPropertyAttributes);
    }
}
