/*
 * Stores user-defined metadata properties in a dictionary keyed by property name, whose key
 * matching is fixed when the package is built: ordinal unless another comparer is passed in. The
 * Dictionary override and CreateKeyComparer hand back the same dictionary and comparer stored at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Common
{
    /// <summary>
    /// Represents a container for user-defined properties.
    /// </summary>
    [ComVisible(false)]
    public abstract class CustomPackage : MetadataPackage
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IEqualityComparer<string> _keyComparer;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Dictionary<string, MetadataProperty> _properties;

        /// <summary>
        /// A package of no standard metadata type (<see cref="MetadataType.Undefined"/>).
        /// </summary>
        internal CustomPackage()
            : this(MetadataType.Undefined)
        {
        }

        /// <summary>
        /// Keys are compared ordinally, as in <see cref="MetadataPackage.CreateKeyComparer"/>.
        /// </summary>
        internal CustomPackage(MetadataType rootPackageType)
            : this(rootPackageType, StringComparer.Ordinal)
        {
        }

        internal CustomPackage(MetadataType rootPackageType, IEqualityComparer<string> keyComparer)
            : base(rootPackageType)
        {
            this._keyComparer = keyComparer;
            // The dictionary matches keys with this comparer, so under ordinal comparison "Title"
            // and "title" are separate keys; a null comparer makes it fall back to the default
            // string comparer, while CreateKeyComparer still returns null.
            this._properties = new Dictionary<string, MetadataProperty>(keyComparer);
        }

        /// <summary>
        /// This is the stored dictionary itself, not a copy, so changes made through it change this
        /// package's properties.
        /// </summary>
        internal override IDictionary<string, MetadataProperty> Dictionary => GetProperties();

        [SpecialName]
        internal IDictionary<string, MetadataProperty> GetProperties()
        {
            return this._properties;
        }

        [SpecialName]
        internal override IEqualityComparer<string> CreateKeyComparer()
        {
            // This is the same comparer the dictionary uses, so keys compared with it match the
            // way the store matches them.
            return this._keyComparer;
        }
    }
}
