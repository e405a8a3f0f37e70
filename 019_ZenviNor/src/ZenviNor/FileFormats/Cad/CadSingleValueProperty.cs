using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// Base for attributes that handle exactly one code, which is stored in Attribute and used as
    /// the map key.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class CadSingleValueProperty : CadPropertyAttribute
    {
        private CadEntityAttribute attribute;

        /// <summary>
        /// Instantiates a new instance of <see cref="CadSingleValueProperty"/>
        /// </summary>
        /// <param name="attribute">Property attribute</param>
        /// <param name="parameterType">Parameter type</param>
        /// <param name="subClassName">Class name</param>
        public CadSingleValueProperty(CadEntityAttribute attribute, CadConsts.CadParameterType parameterType, string subClassName) : base()
        {
            this.Attribute = attribute;
            this.ParameterType = parameterType;
            this.SubClassName = subClassName;
        }

        /// <summary>
        /// Gets or sets the associated attribute.
        /// </summary>
        /// <value>
        /// The associated attribute.
        /// </value>
        public CadEntityAttribute Attribute
        {
            get { return this.attribute; }
            set { this.attribute = value; }
        }

        /// <summary>
        /// A code may belong to only one property. Registering the same code twice throws before
        /// anything is added, so the map is left unchanged.
        /// </summary>
        internal override void RegisterProperty(IDictionary<CadEntityAttribute, CadPropertyAttribute> entityAttributesToPropertyAttributes)
        {
            if (entityAttributesToPropertyAttributes.ContainsKey(this.Attribute))
            {
                throw new NotImplementedException();
            }
            // Add would also throw on a duplicate key; the check above makes that case fail first
            // with its own exception.
            entityAttributesToPropertyAttributes.Add(this.Attribute, this);
        }
    }
}
