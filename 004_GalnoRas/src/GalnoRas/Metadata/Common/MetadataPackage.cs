/*
 * A base class for a package of named metadata properties. Subclasses supply the backing
 * dictionary and the descriptors of the properties they know. The bulk operations (find, update,
 * remove, add, set, sanitize) test each entry against a predicate and against the access levels of
 * its descriptor. They then repeat the same operation on the nested packages that ChildPackages
 * pulls out of property values, summing 0/1 results into a count. Each change made through these
 * methods records a (name, action) entry in the CommentLog; CommitStore resets that log and
 * HasPendingChanges reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Logging;

namespace GalnoRas.Metadata.Common
{

    /// <summary>
    /// Represents a markable file or data package with metadata.
    /// </summary>
    [ComVisible(false)]
    public abstract class MetadataPackage : IEnumerable<MetadataProperty>
    {

        #region Fields

        /// <summary>
        /// Keys hands out this same instance on every read and resyncs it with the dictionary's
        /// keys each time.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ReadOnlyList<string> keys = new ReadOnlyList<string>();

        /// <summary>
        /// Change log: entries are appended by the Log* helpers, CommitStore resets it, and
        /// HasPendingChanges and IsStoreReadOnly query it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly CommentLog cache;

        /// <summary>
        /// Stays null until GetDescriptors first runs. After that it is filled once and never
        /// rebuilt, so later changes in what FetchKnownPropertyDescriptors yields are not seen.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, PropertyDescriptor> knowPropertyDescriptors;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MetadataType metadataType;

        #endregion


        #region Constructors

        internal MetadataPackage(MetadataType metadataType)
        {
            MetadataType = metadataType;
            cache = new CommentLog();
        }

        #endregion


        #region Properties

        /// <summary>
        /// Gets the type of package.
        /// </summary>
        public MetadataType MetadataType
        {
            get
            {
                return metadataType;
            }

            private set
            {
                metadataType = value;
            }
        }

        /// <summary>
        /// Gets the dictionary that stores the properties of the package.
        /// </summary>
        internal abstract IDictionary<string, MetadataProperty> Dictionary { get; }

        /// <summary>
        /// Gets a collection containing the keys of the package.
        /// </summary>
        public IReadOnlyList<string> Keys
        {
            get
            {
                // Resyncing on each read makes the returned list match the dictionary at the
                // moment Keys is read, not at the moment the package was built.
                keys.SyncWith(Dictionary.Keys);
                return keys;
            }
        }

        /// <summary>
        /// Gets the value of the given property key.
        /// Returns <c>null</c> if the key is not present.
        /// </summary>
        public MetadataProperty this[string propertyName]
        {
            get
            {
                // A missing key gives null rather than the KeyNotFoundException the dictionary
                // indexer would throw; a key stored with a null entry also gives null.
                return Dictionary.ContainsKey(propertyName) ? Dictionary[propertyName] : null;
            }
        }

        /// <summary>
        /// Gets a collection containing supported by package property descriptors.
        /// </summary>
        [Obsolete("This property is obsolete and will be removed in future releases. Please use PropertyDescriptors instead", true)]
        public IReadOnlyList<PropertyDescriptor> KnowPropertyDescriptors
        {
            get
            {
                return new ReadOnlyList<PropertyDescriptor>(GetDescriptors().Values);
            }
        }

        /// <summary>
        /// Gets a collection containing supported by package property descriptors.
        /// </summary>
        public IReadOnlyList<PropertyDescriptor> PropertyDescriptors
        {
            get
            {
                // Each read wraps the cached descriptor values in a new list; the descriptors
                // themselves are shared.
                return new ReadOnlyList<PropertyDescriptor>(GetDescriptors().Values);
            }
        }


        /// <summary>
        /// Builds the name-to-descriptor map lazily with the comparer from CreateKeyComparer. Two
        /// descriptors with the same name under that comparer make Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        internal IDictionary<string, PropertyDescriptor> GetDescriptors()
        {
            if (knowPropertyDescriptors == null)
            {
                knowPropertyDescriptors = new Dictionary<string, PropertyDescriptor>(CreateKeyComparer());
                foreach (PropertyDescriptor descriptor in FetchKnownPropertyDescriptors())
                {
                    knowPropertyDescriptors.Add(descriptor.Name, descriptor);
                }
            }
            return knowPropertyDescriptors;
        }

        /// <summary>
        /// Governs descriptor lookups only, not the subclass Dictionary. A property counts as known
        /// only if its name matches a descriptor under this comparer.
        /// </summary>
        internal virtual IEqualityComparer<string> CreateKeyComparer()
        {
            return StringComparer.Ordinal;
        }

        #endregion


        #region Methods

        /// <inheritdoc />
        public IEnumerator<MetadataProperty> GetEnumerator()
        {
            // Enumerates the live values, so changing Dictionary during enumeration throws. The
            // mutating bulk methods therefore iterate a FilterProperties snapshot instead.
            return Dictionary.Values.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Determines whether a specific key into the package.
        /// </summary>
        public bool Contains(string propertyName)
        {
            return Dictionary.ContainsKey(propertyName);
        }

        /// <summary>
        /// Gets the count of the properties contained in this package.
        /// </summary>
        public int Count
        {
            get
            {
                return Dictionary.Count;
            }
        }

        /// <summary>
        /// Finds all properties which match to given predicate.
        /// </summary>
        /// <returns>
        /// The enumerator object which contains all metadata properties which match the given predicate.
        /// </returns>
        public virtual IEnumerable<MetadataProperty> FindProperties(Func<MetadataProperty, bool> predicate)
        {
            // This is an iterator method, so the null check runs only when enumeration starts, not
            // when FindProperties is called.
            Guard.ThrowIfNull(predicate, "predicate");
            // Unlike FilterProperties, this also yields matching properties that have no known
            // descriptor, own ones first and then each child's, depth first.
            foreach (MetadataProperty property in this)
            {
                if (!predicate(property))
                {
                    continue;
                }
                yield return property;
            }
            foreach (MetadataPackage package in ChildPackages())
            {
                foreach (MetadataProperty property in package.FindProperties(predicate))
                {
                    yield return property;
                }
            }
        }

        /// <summary>
        /// Updates all properties values which match to given predicate.
        /// </summary>
        /// <returns>
        /// The quantity of updated properties.
        /// </returns>
        public virtual int UpdateProperties(Func<MetadataProperty, bool> predicate, PropertyValue value)
        {
            Guard.ThrowIfNull(predicate, "predicate");
            Guard.ThrowIfNull(value, "value");
            // The value must be non-null both as a reference and by its own IsNull check.
            Guard.ThrowIfTrue(value.IsNull(), CreateNullValueException("value"));
            int result = 0;
            // FilterProperties returns a snapshot holding only names with known descriptors.
            // Replacing entries during the loop therefore does not break enumeration, and the
            // descriptor indexer below cannot miss.
            foreach (MetadataProperty property in FilterProperties(predicate))
            {
                result += UpdatePropertyValue(GetDescriptors()[property.Name], value);
            }
            // Children are read after this level's updates, so they come from the replaced
            // property values. Example: two own matches plus one in a child, all with Update
            // access, return 3.
            foreach (MetadataPackage package in ChildPackages())
            {
                result += package.UpdateProperties(predicate, value);
            }
            return result;
        }

        /// <summary>
        /// Removes all properties which match to given predicate.
        /// </summary>
        /// <returns>
        /// The quantity of successfully removed properties.
        /// </returns>
        public virtual int RemoveProperties(Func<MetadataProperty, bool> predicate)
        {
            Guard.ThrowIfNull(predicate, "predicate");
            int result = 0;
            // The snapshot lets entries be removed inside the loop. Properties whose descriptor
            // lacks Remove access stay and add 0.
            foreach (MetadataProperty property in FilterProperties(predicate))
            {
                result += RemoveProperty(property);
            }
            foreach (MetadataPackage package in ChildPackages())
            {
                result += package.RemoveProperties(predicate);
            }
            return result;
        }

        /// <summary>
        /// Adds additional properties to the package instance.
        /// </summary>
        /// <returns>
        /// The quantity of successfully added properties.
        /// </returns>
        public virtual int AddProperties(Func<MetadataProperty, bool> predicate, PropertyValue value)
        {
            Guard.ThrowIfNull(predicate, "predicate");
            Guard.ThrowIfNull(value, "value");
            Guard.ThrowIfTrue(value.IsNull(), CreateNullValueException("value"));
            int result = 0;
            // Only known descriptors that are absent from Dictionary are tried. The predicate is
            // tested against a candidate property built from value, not against an existing entry.
            foreach (PropertyDescriptor descriptor in GetDescriptors().Values)
            {
                if (!Dictionary.ContainsKey(descriptor.Name))
                {
                    result += AddPropertyIfMatch(descriptor, predicate, value);
                }
            }
            foreach (MetadataPackage package in ChildPackages())
            {
                result += package.AddProperties(predicate, value);
            }
            return result;
        }

        /// <summary>
        /// Set properties supported for updating and adding in a current package.
        /// </summary>
        /// <returns>
        /// The quantity of modified properties amd added.
        /// </returns>
        public virtual int SetProperties(Func<MetadataProperty, bool> predicate, PropertyValue value)
        {
            Guard.ThrowIfNull(predicate, "predicate");
            Guard.ThrowIfNull(value, "value");
            Guard.ThrowIfTrue(value.IsNull(), CreateNullValueException("value"));
            int result = 0;
            // Absent names are added just as in AddProperties. For present names the predicate
            // sees the existing property before it is updated. Properties without a descriptor are
            // never touched.
            foreach (PropertyDescriptor descriptor in GetDescriptors().Values)
            {
                if (!Dictionary.ContainsKey(descriptor.Name))
                {
                    result += AddPropertyIfMatch(descriptor, predicate, value);
                }
                else if (predicate(Dictionary[descriptor.Name]))
                {
                    result += UpdatePropertyValue(descriptor, value);
                }
            }
            foreach (MetadataPackage package in ChildPackages())
            {
                result += package.SetProperties(predicate, value);
            }
            return result;
        }

        /// <summary>
        /// Sanitizes the metadata of this package and its nested packages.
        /// </summary>
        /// <returns>
        /// The quantity of successfully removed properties.
        /// </returns>
        public virtual int Sanitize()
        {
            int result = 0;
            // Targets read-only descriptors, but removal still needs Remove access, so a read-only
            // property without it is kept and not counted.
            foreach (MetadataProperty property in FilterProperties(p => p.Descriptor != null && p.Descriptor.IsReadOnly))
            {
                result += RemoveProperty(property);
            }
            foreach (MetadataPackage package in ChildPackages())
            {
                result += package.Sanitize();
            }
            return result;
        }

        /// <summary>
        /// Fetches the collection of known property descriptors.
        /// </summary>
        /// <returns>
        /// The enumeration of <see cref="PropertyDescriptor"/>.
        /// </returns>
        internal virtual IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // By default no descriptors are known. GetDescriptors is then empty, and the bulk
            // methods change nothing at this level but still recurse into children.
            yield break;
        }

        /// <summary>
        /// Attaches the known descriptor when the name has one, else a null descriptor. Overrides
        /// may return null, which callers check.
        /// </summary>
        internal virtual MetadataProperty CreateProperty(string name, PropertyValue value)
        { 
            if (GetDescriptors().ContainsKey(name))
            {
                return new MetadataProperty(name, value, GetDescriptors()[name]);
            }
            return new MetadataProperty(name, value, null);
        }

        /// <summary>
        /// A missing key or a null entry gives an empty PropertyValue, never null.
        /// </summary>
        internal PropertyValue GetValue(string propertyName)
        {
            Guard.ThrowIfNullOrEmpty(propertyName, "propertyName");
            if (Contains(propertyName) && Dictionary[propertyName] != null)
            {
                return Dictionary[propertyName].Value;
            }
            return PropertyValue.CreateEmpty();
        }

        internal void SetValue(string propertyName, PropertyValue value)
        {
            Guard.ThrowIfNullOrEmpty(propertyName, "propertyName");
            // A null or IsNull value removes the entry instead of storing it. No access levels are
            // checked here; TrySetValue does that.
            if (value != null && !value.IsNull())
            {
                MetadataProperty property = CreateProperty(propertyName, value);
                // If an override of CreateProperty returns null, the existing entry is kept and
                // nothing is logged.
                if (property != null)
                {
                    Dictionary[propertyName] = property;
                    LogAddOrUpdate(propertyName);
                    return;
                }
            }
            else
            {
                RemoveProperty(propertyName);
            }
        }

        internal void SetValue(string propertyName, object value)
        {
            SetValue(propertyName, PropertyValue.FromObject(value));
        }

        /// <summary>
        /// Unlike the MetadataProperty overload, this removes regardless of access levels. It logs
        /// only when a key was actually present.
        /// </summary>
        internal bool RemoveProperty(string propertyName)
        {
            Guard.ThrowIfNullOrEmpty(propertyName, "propertyName");
            if (Contains(propertyName))
            {
                Dictionary.Remove(propertyName);
                LogRemove(propertyName);
                return true;
            }
            return false;
        }

        internal void ClearProperties()
        {
            Dictionary.Clear();
            // A clear is logged as one entry under the name "All" rather than one entry per key.
            LogClear();
        }

        internal bool TryRemoveProperty(string propertyName)
        {
            Guard.ThrowIfNullOrEmpty(propertyName, "propertyName");
            // Names without a descriptor are removed freely; known names need Remove access.
            if (!GetDescriptors().ContainsKey(propertyName) || GetDescriptors()[propertyName].HasAccess(PropertyAccessLevels.Remove))
            {
                return RemoveProperty(propertyName);
            }
            return false;
        }

        internal void RemoveAllProperties()
        {
            // Loops over the list synced when Keys was read, not over the dictionary, so removals
            // inside the loop change only Dictionary.
            foreach (string key in Keys) TryRemoveProperty(key);
        }

        internal void TrySetValue(string propertyName, object value)
        {
            Guard.ThrowIfNullOrEmpty(propertyName, "propertyName");
            PropertyValue pValue = PropertyValue.FromObject(value);
            // Because && binds tighter than ||, this allows four cases: the name has no
            // descriptor; it is absent and has Add access; it is present with a non-null value and
            // Update access; or it is present with a null value and Remove access.
            if (!GetDescriptors().ContainsKey(propertyName)
                || !Dictionary.ContainsKey(propertyName)
                && GetDescriptors()[propertyName].HasAccess(PropertyAccessLevels.Add)
                || Dictionary.ContainsKey(propertyName) && pValue != null
                && GetDescriptors()[propertyName].HasAccess(PropertyAccessLevels.Update)
                || Dictionary.ContainsKey(propertyName) && pValue == null
                && GetDescriptors()[propertyName].HasAccess(PropertyAccessLevels.Remove))
            {
                // SetValue turns a null value into a removal, which is why the null case above
                // requires Remove access.
                SetValue(propertyName, pValue);
            }
        }

        internal virtual void CommitStore()
        {
            // Empties the change log, so HasPendingChanges reports only changes logged after this
            // call.
            cache.Reset();
        }

        internal virtual bool HasPendingChanges()
        {
            return cache.HasMessages();
        }

        internal bool IsStoreReadOnly()
        {
            // Reports the log's enabled state under this name.
            return cache.IsEnabled();
        }

        internal void LogAddOrUpdate(string propertyName)
        {
            AppendLog(propertyName, "AddOrUpdate");
        }

        internal void ReplaceAll()
        {
            // CommitStore is virtual, so an override runs here when the log is not enabled. A
            // single "Replace" entry under the name "All" then follows either way.
            if (!cache.IsEnabled())
            {
                CommitStore();
            }
            LogAll("Replace");
        }

        internal IEnumerable<MetadataPackage> ChildPackages()
        {
            // Lazily yields only direct children and skips null values and null nested packages.
            // Because it reads live Dictionary.Values, this package must not be changed while it
            // is enumerated; callers finish their own level first.
            foreach (MetadataProperty property in Dictionary.Values)
            {
                if (property.Value == null)
                {
                    continue;
                }
                foreach (MetadataPackage nestedPackage in property.Value.ToMetadataPackages())
                {
                    if (nestedPackage == null)
                    {
                        continue;
                    }
                    yield return nestedPackage;
                }
            }
        }

        internal IReadOnlyList<MetadataProperty> FilterProperties(Func<MetadataProperty, bool> predicate)
        {
            // Copies matches into a new list. It keeps only names with known descriptors, so
            // callers can index GetDescriptors() and call RemoveProperty(MetadataProperty) without
            // a KeyNotFoundException.
            ReadOnlyList<MetadataProperty> results = new ReadOnlyList<MetadataProperty>();
            foreach (MetadataProperty property in this)
            {
                if (!predicate(property))
                {
                    continue;
                }
                if (GetDescriptors().ContainsKey(property.Name))
                {
                    results.AddItem(property);
                }
            }
            return results;
        }

        internal int AddPropertyIfMatch(PropertyDescriptor descriptor, Func<MetadataProperty, bool> predicate, PropertyValue value)
        {
            // Tries the interpreter's source form of the value first, then the raw value if there
            // is no interpreter, the conversion gave null or the first try failed. Example: the
            // converted value fails IsValueValid but the raw one passes, and the predicate accepts
            // it, so the result is 1.
            bool added = false;
            if (descriptor.HasAccess(PropertyAccessLevels.Add))
            {
                if (descriptor.Interpreter != null)
                {
                    PropertyValue sourceValue;
                    if ((sourceValue = descriptor.Interpreter.ToSourceValue(value)) != null)
                    {
                        added = TryAddProperty(descriptor, predicate, sourceValue);
                    }
                }
                if (!added)
                {
                    added = TryAddProperty(descriptor, predicate, value);
                }
            }
            if (!added)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Dictionary.Add throws on an existing key, so callers pass only absent names. The
        /// predicate judges the built property before insertion, so rejected candidates leave no
        /// trace.
        /// </summary>
        internal bool TryAddProperty(PropertyDescriptor descriptor, Func<MetadataProperty, bool> predicate, PropertyValue value)
        {
            if (descriptor.IsValueValid(value))
            {
                MetadataProperty property = CreateProperty(descriptor.Name, value);
                if (property != null)
                {
                    if (predicate(property))
                    {
                        Dictionary.Add(property.Name, property);
                        LogAdd(property.Name);
                        Logging.Logging.LogTrace("Add property. Name: " + property.Name);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Mirrors AddPropertyIfMatch but requires Update access and replaces the entry. It returns
        /// 0 or 1 so that callers can sum counts.
        /// </summary>
        internal int UpdatePropertyValue(PropertyDescriptor descriptor, PropertyValue value)
        {
            bool updated = false;
            if (descriptor.HasAccess(PropertyAccessLevels.Update))
            {
                PropertyValue sourceValue;
                if (descriptor.Interpreter != null && ((sourceValue = descriptor.Interpreter.ToSourceValue(value)) != null))
                {
                    updated = TryUpdateProperty(descriptor, sourceValue);
                }
                if (!updated)
                {
                    updated = TryUpdateProperty(descriptor, value);
                }
            }
            if (!updated)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        internal bool TryUpdateProperty(PropertyDescriptor descriptor, PropertyValue value)
        {
            if (descriptor.IsValueValid(value))
            {
                MetadataProperty property = CreateProperty(descriptor.Name, value);
                if (property != null)
                {
                    // The indexer assignment replaces the existing property object rather than
                    // changing its value in place.
                    Dictionary[descriptor.Name] = property;
                    LogUpdate(descriptor.Name);
                    Logging.Logging.LogTrace("Update property. Name: " + property.Name);
                    return true;
                }
            }
            return false;
        }

        internal int RemoveProperty(MetadataProperty property)
        {
            // Indexes the descriptor map directly, so a name without a descriptor throws
            // KeyNotFoundException. Callers pass only FilterProperties results.
            if (GetDescriptors()[property.Name].HasAccess(PropertyAccessLevels.Remove))
            {
                Dictionary.Remove(property.Name);
                LogRemove(property.Name);
                Logging.Logging.LogTrace("Remove property. Name: " + property.Name);
                return 1;
            }
            return 0;
        }

        internal void AppendLog(string propertyName, string action)
        {
            // Every log helper funnels through here as a (property name, action) pair.
            cache.LogComment(propertyName, action);
        }

        internal void LogAdd(string propertyName)
        {
            AppendLog(propertyName, "Add");
        }

        internal void LogRemove(string propertyName)
        {
            AppendLog(propertyName, "Remove");
        }

        internal void LogUpdate(string propertyName)
        {
            AppendLog(propertyName, "Update");
        }

        internal void LogClear()
        {
            LogAll("Clear");
        }

        internal void LogAll(string action)
        {
            // Whole-package actions use "All" in place of a property name.
            AppendLog("All", action);
        }

        internal ArgumentException CreateNullValueException(string paramName)
        {
            // Shared by the guards in UpdateProperties, AddProperties and SetProperties when the
            // value reports IsNull.
            return new ArgumentException("The PropertyValue instance must be initialized with a non-null value", paramName);
        }

        #endregion

    }

}
