/*
 * Binds two CAD entity attributes, one for width and one for height, to a single CadSize property,
 * so two separate code values fill one object. Registration maps both attributes to this same
 * instance in the lookup table. Each later code value then updates only the matching half of the
 * size, and the CadSize is created on first use.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Cad
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadSizeAttribute : CadPropertyAttribute
    {
        private CadEntityAttribute widthAttr;
        private CadEntityAttribute heightAttr;

        /// <summary>
        /// Instantiates a new instance of <see cref="CadSizeAttribute"/>.
        /// </summary>
        /// <param name="width">Width attribute</param>
        /// <param name="height">Height attribute</param>
        /// <param name="parameterType">Parameter type</param>
        /// <param name="subClassName">Class name</param>
        public CadSizeAttribute(CadEntityAttribute width, CadEntityAttribute height, CadConsts.CadParameterType parameterType, string subClassName)
        {
            this.Width = width;
            this.Height = height;
            this.SubClassName = subClassName;
            this.ParameterType = parameterType;
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public CadEntityAttribute Width
        {
            get { return this.widthAttr; }
            set { this.widthAttr = value; }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public CadEntityAttribute Height
        {
            get { return this.heightAttr; }
            set { this.heightAttr = value; }
        }

        internal override void RegisterProperty(IDictionary<CadEntityAttribute, CadPropertyAttribute> entityAttributesToPropertyAttributes)
        {
            // If either attribute is already registered to another property, this throws before
            // anything is added, so the table is never left with only one half registered.
            if (entityAttributesToPropertyAttributes.ContainsKey(this.Width) || entityAttributesToPropertyAttributes.ContainsKey(this.Height))
            {
                throw new NotImplementedException();
            }

            // An attribute equal to its default value is not added, so a size may be bound through
            // only one of the two codes.
            if (this.Width != default(CadEntityAttribute))
                entityAttributesToPropertyAttributes.Add(this.Width, this);
            if (this.Height != default(CadEntityAttribute))
                entityAttributesToPropertyAttributes.Add(this.Height, this);
        }

        internal override void UpdateObjectContainer(ICadObjectContainer container, CadCodeValue codeValue)
        {
            // The current CadSize is read back so that the second code value keeps what the first
            // one set.
            CadSize value = (CadSize)this.PropertyInfo.GetValue(container, null);
            if (value == null)
            {
                // A missing size is created and stored on the container before either half is
                // filled.
                value = new CadSize();
                this.PropertyInfo.SetValue(container, value, null);
            }
            // A code value whose attribute matches neither width nor height throws.
            if (this.Width == codeValue.Attribute)
                value.Width = codeValue.GetDoubleValue();
            else if (this.Height == codeValue.Attribute)
                value.Height = codeValue.GetDoubleValue();
            else
                throw new NotImplementedException();
        }
    }
}
