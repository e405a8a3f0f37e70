/*
 * Holds user-defined CAD properties whose names are compared ordinally, so they are
 * case-sensitive. Each new name gets a descriptor that carries the access levels passed to the
 * constructor.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Cad
{
    /// <summary>
    /// Provides methods and properties to work with CAD files custom (user defined) properties.
    /// </summary>
    [ComVisible(false)]
    public class CadCustomPropertyPackage : CustomPackage
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PropertyAccessLevels _accessLevels;
        internal CadCustomPropertyPackage(PropertyAccessLevels accessLevels) : base(MetadataType.Cad, StringComparer.Ordinal)
        {
            _accessLevels = accessLevels;
        }

        internal override MetadataProperty CreateProperty(string name, PropertyValue value)
        {
            // A descriptor is added only the first time a name is seen. A later value of a
            // different type keeps the first descriptor's type, and Add never meets a duplicate
            // key.
            if (!this.GetDescriptors().ContainsKey(name))
            {
                this.GetDescriptors().Add(name, new PropertyDescriptor(name, value.Type, _accessLevels, Array.Empty<PropertyTag>()));
            }
            return base.CreateProperty(name, value);
        }
    }
}
