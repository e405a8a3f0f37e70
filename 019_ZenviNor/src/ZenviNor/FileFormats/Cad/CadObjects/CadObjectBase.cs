using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    /// <summary>
    ///     Common properties and functions for all CAD Objects.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract partial class CadObjectBase : ICadObjectContainer
    {
        /// <summary>
        /// Per-type cache keyed by group name, then by attribute code, so lookups by group and code
        /// avoid reflection on every call.
        /// </summary>
        private static Dictionary<Type, Dictionary<string, Dictionary<CadEntityAttribute, CadPropertyAttribute>>> propertyMapCache;
        private static Dictionary<Type, List<CadPropertyAttribute>> propertyListCache;

        /// <summary>
        /// Guards both caches; any code that builds or reads them is expected to take this same
        /// lock.
        /// </summary>
        private static object cacheLock = new object();

        internal static void ClearCaches()
        {
            lock (cacheLock)
            {
                // Only a non-empty cache is cleared and dropped; an empty cache keeps its
                // instance.
                if (propertyMapCache != null && propertyMapCache.Count > 0)
                {
                    propertyMapCache.Clear();
                    propertyMapCache = null;
                }

                if (propertyListCache != null && propertyListCache.Count > 0)
                {
                    propertyListCache.Clear();
                    propertyListCache = null;
                }
            }
        }

        private CadApplicationCodesContainer applicationCodesContainer;
        private List<CadObjectAttribute> attributes;
        private CadEmbeddedObjectContainer embeddedObjectsContainer;
        private CadXdataContainer xdataContainer;
        private List<CadCodeValue> attribute102Values;
        private string uid;
        private string objectHandle;

        /// <summary>
        ///     Property will provide access to the information embedded in various CAD files.
        /// </summary>
        public CadEmbeddedObjectContainer EmbeddedObjectsContainer
        {
            // Lazily created, so the getter never returns null unless null was assigned through
            // the setter.
            get
            {
                if (embeddedObjectsContainer == null)
                {
                    embeddedObjectsContainer = new CadEmbeddedObjectContainer();
                }

                return embeddedObjectsContainer;
            }
            set => embeddedObjectsContainer = value;
        }

        /// <summary>
        ///     Get or set the object's handle.
        /// </summary>
        /// <value>
        ///     Attribute: 5. 
        /// </value>
        [CadString(CadEntityAttribute.Cad005, CadParameterType.MustHave, "")]
        public string ObjectHandle
        {
            get
            {
                return objectHandle;
            }
            set => objectHandle = value;
        }

        /// <summary>
        ///     Extended data
        /// </summary>
        /// <value>
        ///     Information for application programs.
        /// </value>
        public CadXdataContainer XdataContainer
        {
            get
            {
                if (xdataContainer == null)
                {
                    xdataContainer = new CadXdataContainer();
                }

                return xdataContainer;
            }
            set => xdataContainer = value;
        }

        /// <summary>
        ///     Related attributes
        /// </summary>
        public List<CadObjectAttribute> Attributes
        {
            get
            {
                if (attributes == null)
                {
                    attributes = new List<CadObjectAttribute>();
                }

                return attributes;
            }
            set => attributes = value;
        }

        /// <summary>
        ///     Application defined codes are occasionally used one or more times in DXF files to add values identified by application names. Many application codes, such as those containing unknown, dictionary, or proxy data, 
        ///     are required by the DWG file-saving code so that the DWG file data will not be lost as the file is translated.
        /// </summary>
        public CadApplicationCodesContainer ApplicationCodesContainer
        {
            get
            {
                if (applicationCodesContainer == null)
                {
                    applicationCodesContainer = new CadApplicationCodesContainer();
                }

                return applicationCodesContainer;
            }
            set => applicationCodesContainer = value;
        }

        /// <summary>
        /// Checks the backing field so the probe does not create an empty container as the getter
        /// would.
        /// </summary>
        internal bool HasApplicationCodes()
        {
            return applicationCodesContainer != null;
        }

        /// <summary>
        ///     Gets or sets the code values that follow an 102 code with a value of {ACAD_XDK.
        /// </summary>
        public List<CadCodeValue> Attribute102Values
        {
            get
            {
                if (attribute102Values == null)
                {
                    attribute102Values = new List<CadCodeValue>();
                }

                return attribute102Values;
            }
            set => attribute102Values = value;
        }

        /// <summary>
        /// Reflected properties are copied first, then the handle and containers overwrite whatever
        /// that pass set.
        /// </summary>
        internal virtual void CopyFrom(CadObjectBase source)
        {
            // Runs before the null check, so a null source throws here.
            CopyPropertiesFrom(source);
            CadObjectBase other = source;
            if (other != null)
            {
                ObjectHandle = other.ObjectHandle;
                // The containers are shared by reference, not cloned; changes through either
                // object show in both.
                xdataContainer = other.xdataContainer;
                embeddedObjectsContainer = other.embeddedObjectsContainer;
                applicationCodesContainer = other.applicationCodesContainer;
            }
        }

        /// <summary>
        ///     Gets the unique identifier for a cad entity.
        /// </summary>
        /// <returns>unique identifier or null if it does not exist.</returns>
        public string GetUID()
        {
            return uid;
        }

        /// <summary>
        ///     Sets the unique identifier.
        /// </summary>
        /// <param name="id">The id.</param>
        public void SetUID(string id)
        {
            uid = id;
        }

        /// <summary>
        /// Double dispatch: an override passes its own type to the visitor. The visitor must not be
        /// null.
        /// </summary>
        internal virtual void Accept2(ICadEntityVisitor visitor)
        {
            ICadEntityVisitor target = visitor;
            target.Visit2(this);
        }

        internal virtual void Accept(ICadEntityVisitor visitor)
        {
            ICadEntityVisitor target = visitor;
            target.Visit(this);
        }

        /// <summary>
        /// Unknown group names or codes are ignored silently instead of raising an error.
        /// </summary>
        internal void SetPropertyValue(string groupName, CadEntityAttribute attribute, CadCodeValue value)
        {
            Dictionary<string, Dictionary<CadEntityAttribute, CadPropertyAttribute>> groups = GetPropertiesByGroup();
            Dictionary<CadEntityAttribute, CadPropertyAttribute> group;
            if (!groups.TryGetValue(groupName, out group))
            {
                return;
            }

            CadPropertyAttribute property;
            if (!group.TryGetValue(attribute, out property))
            {
                return;
            }

            property.ApplyValue(this, value);
        }

        /// <summary>
        /// Applies the value in every group that maps this code, so one code can set several
        /// properties.
        /// </summary>
        internal void SetPropertyValue(CadEntityAttribute attribute, CadCodeValue value)
        {
            foreach (Dictionary<CadEntityAttribute, CadPropertyAttribute> group in GetPropertiesByGroup().Values)
            {
                CadPropertyAttribute property;
                if (group.TryGetValue(attribute, out property))
                {
                    property.ApplyValue(this, value);
                }
            }
        }

        /// <summary>
        /// Only properties whose group and code exist on both types are copied; the rest are left
        /// unchanged.
        /// </summary>
        private void CopyPropertiesFrom(CadObjectBase source)
        {
            foreach (KeyValuePair<string, Dictionary<CadEntityAttribute, CadPropertyAttribute>> sourceGroup in source.GetPropertiesByGroup())
            {
                Dictionary<CadEntityAttribute, CadPropertyAttribute> targetGroup;
                if (!GetPropertiesByGroup().TryGetValue(sourceGroup.Key, out targetGroup))
                {
                    continue;
                }

                foreach (var entry in sourceGroup.Value)
                {
                    CadPropertyAttribute targetProperty;
                    if (targetGroup.TryGetValue(entry.Key, out targetProperty))
                    {
                        // Values pass as they are, so reference-type values end up shared between
                        // source and target.
                        object propertyValue = entry.Value.PropertyInfo.GetValue(source, null);
                        targetProperty.PropertyInfo.SetValue(this, propertyValue, null);
                    }
                }
            }
        }
    }
}
