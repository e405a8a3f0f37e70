using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Common
{
    /// <summary>
    /// Determines metadata property layout and basic charachteristics such as property access levels. For example, property identifier and type as well as attribute tags are determined by this class.
    /// </summary>
    [ComVisible(false)]
    public class PropertyDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyDescriptor"/> class.
        /// </summary>
        /// <param name="name">The metadata property name.</param>
        /// <param name="type">The metadata property type.</param>
        /// <param name="accessLevel">The property access level.</param>
        /// <param name="interpreter">The value interpreter (see <see cref="Metadata.ValueInterpreter"/>). This value may be <c>null</c>.</param>
        /// <param name="tags">The metadata property tags. This value could be an empty array if there are no attached tags. </param>
        internal PropertyDescriptor(
            string name,
            MetadataPropertyType type,
            PropertyAccessLevels accessLevel,
            ValueInterpreter interpreter,
            params PropertyTag[] tags)
        {
            Name = name;
            Type = type;
            AccessLevel = accessLevel;
            Interpreter = interpreter;
            // The interpreter is optional, and InterpretedValue and similar readers must handle
            // its absence.
            if (Interpreter != null)
            {
                // SetDescriptor runs before Tags is assigned, so during that call this descriptor
                // still has null Tags.
                Interpreter.SetDescriptor(this);
            }
            // An empty array gives an empty list, which MetadataProperty.Tags passes on as is.
            Tags = new ReadOnlyList<PropertyTag>(tags);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyDescriptor"/> class without a value interpreter.
        /// </summary>
        internal PropertyDescriptor(
            string name,
            MetadataPropertyType type,
            PropertyAccessLevels accessLevel,
            params PropertyTag[] tags)
            : this(name, type, accessLevel, null, tags)
        {
        }

        #region Properties

        /// <summary>
        /// Gets the metadata property name.
        /// </summary>
        /// <value>
        /// Metadata property name.
        /// </value>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the metadata property type.
        /// </summary>
        /// <value>
        /// The metadata property type.
        /// </value>
        public MetadataPropertyType Type { get; private set; }

        /// <summary>
        /// Gets the metadata property access level.
        /// </summary>
        /// <value>
        /// Metadata property access level.
        /// </value>
        public virtual PropertyAccessLevels AccessLevel { get; private set; }

        /// <summary>
        /// Gets the metadata property tags.
        /// </summary>
        /// <value>
        /// Metadata property tags.
        /// </value>
        public IReadOnlyList<PropertyTag> Tags { get; private set; }

        /// <summary>
        /// Gets the interpreter of metadata property values.
        /// </summary>
        /// <value>
        /// Metadata property <see cref="Metadata.ValueInterpreter"/>. This value could be <c>null</c>.
        /// </value>
        public ValueInterpreter Interpreter { get; private set; }

        #endregion

        /// <summary>
        /// Gets a value indicating whether the described property can only be read.
        /// </summary>
        internal bool IsReadOnly
        {
            get { return this.AccessLevel == PropertyAccessLevels.Read; }
        }

        /// <summary>
        /// Determines whether a value can be stored in the described property: its type must be compatible.
        /// </summary>
        internal bool IsValueValid(PropertyValue propertyValue)
        {
            return this.IsCompatibleValueType(propertyValue);
        }

        /// <summary>
        /// Determines whether the described property has the required access level.
        /// </summary>
        /// <param name="accessLevel">Required access level.</param>
        /// <returns><c>true</c> if the described property has <paramref name="accessLevel"/>; otherwise <c>false</c>.</returns>
        internal bool HasAccess(PropertyAccessLevels accessLevel)
        {
            // Every requested bit must be present, not just one. With AccessLevel bits 0b011, a
            // request for 0b001 passes and a request for 0b101 fails. A request of zero always
            // passes.
            return ((this.AccessLevel & accessLevel) == accessLevel);
        }

        /// <summary>
        /// Determines whether this descriptor types is compatible with property value types.
        /// </summary>
        /// <param name="propertyValue">Property value.</param>
        /// <returns><c>true</c> if this descriptor types is compatible with property value types; otherwise <c>false</c>.</returns>
        internal virtual bool IsCompatibleValueType(PropertyValue propertyValue)
        {
            // Container and empty kinds are never compatible, even when this descriptor's Type is
            // one of them. Every other type needs an exact match, so an Integer value does not fit
            // a Long descriptor. A null propertyValue throws.
            return !(propertyValue.Type == MetadataPropertyType.Metadata ||
                     propertyValue.Type == MetadataPropertyType.MetadataArray ||
                     propertyValue.Type == MetadataPropertyType.PropertyValueArray ||
                     propertyValue.Type == MetadataPropertyType.Empty) &&
                   propertyValue.Type == this.Type;
        }
    }
}
