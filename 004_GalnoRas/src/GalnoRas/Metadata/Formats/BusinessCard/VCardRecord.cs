using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// Represents VCard  record item.
    /// </summary>
    [ComVisible(false)]
    public abstract partial class VCardRecord : VCardBasePackage
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _typeName;

        /// <summary>
        /// Gets the content type of current value.
        /// </summary>
        public abstract VCardContentType ContentType { get; }
     
        internal VCardRecord(string typeName)
        {
            // The type name must be set here, before any derived constructor runs, because text
            // records store their value under it.
            SetTypeName(typeName);
        }

        /// <summary>
        /// A property that string value could be used as a group. (E.g . G.1.EMAIL; G.1.X-COMMENT)
        /// </summary>
        public string Group
        {
            get { return GetValue("GROUP").ToClass<string>(); }
        }

        internal void SetGroup(string value)
        {
            SetValue("GROUP", value);
        }

        /// <summary>
        /// A VALUE parameter type declarations.
        /// </summary>
        public string[] ValueParameters
        {
            get { return GetValue("VALUE").ToArray<string>();}
        }

        /// <summary>
        /// Gets the preference priority.
        /// </summary>
        public int? PrefParameter
        {
            get { return GetValue("PREF").ToStruct<int>(); }
        }

        internal void SetPref(int? value)
        {
            // A null preference is stored as null, so the PREF key is left without a value.
            SetValue("PREF", value);
        }

        /// <summary>
        /// Gets the TYPE parameter declarations.
        /// </summary>
        public string[] TypeParameters
        {
            get { return GetValue("TYPE").ToArray<string>();}
        }

        /// <summary>
        /// Gets the anonym type parameter declarations.
        /// </summary>
        public string[] AnonymParameters
        {
            get { return GetValue("ANONYMPARAMETERS").ToArray<string>(); }
        }

        /// <summary>
        /// Gets the type name of current record.
        /// </summary>
        public string TypeName
        {
            get { return _typeName; }
        }

        private void SetTypeName(string typeName)
        {
            _typeName = typeName;
        }

        /// <summary>
        /// Ranking order: an explicit PREF value wins, then a bare PREF among the anonymous
        /// parameters or the TYPE parameters gives 1. For example, TYPE=WORK,PREF ranks 1.
        /// </summary>
        internal int GetPreference()
        {
            int? priority = PrefParameter;
            if (priority != null)
                return priority.Value;

            string[] anonymParameters = AnonymParameters;
            if (anonymParameters != null)
            {
                if (StringHelpers.Contains(anonymParameters, "PREF"))
                    return 1;
            }

            string[] typeParameters = TypeParameters;
            if (typeParameters != null)
            {
                if (StringHelpers.Contains(typeParameters, "PREF"))
                    return 1;
            }

            // Records with no preference marker of any kind rank 100.
            return 100;
        }

        internal bool HasParameter(string typeParameter)
        {
            // TYPE parameters are checked first, then anonymous ones. A null list counts as no
            // match.
            if (TypeParameters != null && StringHelpers.Contains(TypeParameters, typeParameter))
                return true;
            return AnonymParameters != null && StringHelpers.Contains(AnonymParameters, typeParameter);
        }

        internal T GetFirstValue<T>(string key)
        {
            // The first item is returned only when the raw value is a non-empty T[]. A missing,
            // non-array or differently typed value gives default(T), which is null for reference
            // types and 0 for int.
            T[] valueAsArray = GetValue(key).RawValue as T[];
            if (valueAsArray != null && valueAsArray.Length > 0)
                return valueAsArray[0];
            return default(T);
        }
    }
}
