/*
 * Base for CMX object-model nodes that hold an ordered list of child elements. Equality and
 * hashing are driven by that list, and disposal disposes each child that supports it before
 * clearing the list. Only the list takes part in JSON serialization.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cmx.ObjectModel
{
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class CmxContainer : DisposableObject, ICmxContainer
    {
        [JsonProperty]
        private readonly List<ICmxDocElement> elements;

        [JsonConstructor]
        protected CmxContainer()
        {
            this.elements = new List<ICmxDocElement>();
        }

        public virtual IList<ICmxDocElement> Elements
        {
            get { return this.elements; }
        }

        protected bool Equals(CmxContainer other)
        {
            // Two containers are equal when ArrayUtils2.ArrayEquals reports their element lists as
            // equal. No other state is compared.
            return ArrayUtils2.ArrayEquals<ICmxDocElement>((IList<ICmxDocElement>)this.elements, (IList<ICmxDocElement>)other.elements);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The runtime types must match exactly, so a base instance and a derived instance are
            // never equal, even with the same elements.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((CmxContainer)obj);
        }

        public override int GetHashCode()
        {
            if (this.elements == null)
            {
                return 0;
            }

            return ArrayHelper.GetArrayHashCode(this.elements);
        }

        internal void DisposeElements()
        {
            foreach (ICmxDocElement element in this.Elements)
            {
                // Children that do not implement IDisposable are simply dropped. Clearing the list
                // afterwards means a second call finds nothing to dispose.
                if (element is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }

            this.elements.Clear();
        }

        protected override void ReleaseManagedResources()
        {
            // Children are released before the base cleanup runs.
            this.DisposeElements();
            base.ReleaseManagedResources();
        }
    }
}
