using System.Collections.Generic;

    /// <summary>
    /// Base for objects that hold child items and a style reference.
    /// </summary>
    internal abstract class EntityWithChildren : DwgObjectBase
    {
        /// <summary>
        /// Starts as an empty list. SetChildItems replaces the list itself, so a caller holding the
        /// old list no longer sees this object's items.
        /// </summary>
        private List<DatabaseObject> childItems;

        private ObjectType styleRef;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityWithChildren"/> class.
        /// </summary>
        public EntityWithChildren()
        {
            this.childItems = new List<DatabaseObject>();
        }

        /// <summary>
        /// Gets the style reference.
        /// </summary>
        public ObjectType GetStyleRef()
        {
            return this.styleRef;
        }

        /// <summary>
        /// Sets the style reference and stores its text form.
        /// </summary>
        internal void SetStyleRef(ObjectType value)
        {
            // The text form goes into TypeName before the field is set, keeping the two in step
            // whenever the style changes through this setter.
            this.TypeName.Value = value.ToString();
            this.styleRef = value;
        }

        /// <summary>
        /// Gets the child items.
        /// </summary>
        public List<DatabaseObject> GetChildItems()
        {
            return this.childItems;
        }

        /// <summary>
        /// Sets the child items.
        /// </summary>
        public void SetChildItems(List<DatabaseObject> value)
        {
            this.childItems = value;
        }

        /// <inheritdoc/>
        internal override void CopyFrom(DxfObject source)
        {
            base.CopyFrom(source);
            // A source of another type gets only the base copy, and the style reference keeps its
            // current value.
            EntityWithChildren other = source as EntityWithChildren;

            if (other != null)
            {
                // Only the style reference is copied here. The child items are left as they are.
                this.styleRef = other.styleRef;
            }
        }

        /// <summary>
        /// Replaces a bound point, carrying over its binding types.
        /// </summary>
        internal void ReplaceBinding(ref BindablePoint current, BindablePoint replacement, string key)
        {
            // Loads the current bindings first, so their types are available when the replacement
            // needs new bindings.
            current.LoadFrom(key, this);
            // A replacement without bindings gets new ones of the current types. Its coordinates
            // are read first and then stored in those bindings.
            if (replacement.GetXBinding() == null)
            {
                double x = replacement.X;
                double y = replacement.Y;
                replacement.SetXBinding(new DoubleProperty(current.GetXBinding().Type));
                replacement.SetYBinding(new DoubleProperty(current.GetYBinding().Type));
                replacement.GetXBinding().Value = x;
                replacement.GetYBinding().Value = y;
            }

            current = replacement;
            // Registers the replacement's bindings under the same key the old value was loaded
            // from.
            replacement.SaveTo(key, this);
        }

        /// <summary>
        /// Replaces a bound vector, carrying over its binding types.
        /// </summary>
        internal void ReplaceBinding(ref Vector3D current, Vector3D replacement, string key)
        {
            current.LoadFrom(key, this);
            if (replacement.GetXBinding() == null)
            {
                double x = replacement.X;
                double y = replacement.Y;
                double z = replacement.Z;
                replacement.SetXBinding(new DoubleProperty(current.GetXBinding().Type));
                replacement.SetYBinding(new DoubleProperty(current.GetYBinding().Type));
                replacement.SetBackingValue(new DoubleProperty(current.GetBackingValue().Type));
                replacement.GetXBinding().Value = x;
                replacement.GetYBinding().Value = y;
                replacement.GetBackingValue().Value = z;
            }

            current = replacement;
            replacement.SaveTo(key, this);
        }

        /// <summary>
        /// Replaces a bound dimension.
        /// </summary>
        internal void ReplaceBinding(ref DualDimension current, DualDimension replacement, string key)
        {
            // No binding types are carried over here. The replacement's own bindings are saved as
            // they are.
            current.LoadBindings(key, this);
            current = replacement;
            replacement.SaveBindings(key, this);
        }
    }
