using System;
using System.Runtime.CompilerServices;
using ZenbeMex.XAttr;

// Base class for all property collections.
internal abstract class PropertyMap : IntObjectMap
{
    /// <summary>
    /// Source for GetDefault and ClearDefaults; a null result makes those calls throw.
    /// </summary>
    protected abstract PropertyMap GetParentCollection();

    // Gets or sets a value by its integer key.
    // Returns NULL (Nothing in VB.net) if the requested value is not set for this collection.
    /// <summary>
    ///Gets or sets the value of the property with the specified index.
    ///</summary>
    public override object this[int index]
    {
        get
        {
            // A slave has no values of its own, so every read goes to the group's master.
            if (GetState() != PropertyState.Slave)
            {
                return base[index];
            }
            else
            {
                return owner.Master[index];
            }
        }

        set
        {
            // Every write first makes this collection the master, so a slave never changes shared
            // values.
            MakeOwned();
            base[index] = value;
        }
    }

    [SpecialName, DisplayName]
    public override int Count()
    {
        if (GetState() != PropertyState.Slave)
        {
            return base.Count();
        }
        else
        {
            return owner.Master.Count();
        }
    }

    public override int KeyAt(int index)
    {
        if (GetState() != PropertyState.Slave)
        {
            return base.KeyAt(index);
        }
        else
        {
            return owner.Master.KeyAt(index);
        }
    }

    public override object ValueAt(int index)
    {
        if (GetState() != PropertyState.Slave)
        {
            return base.ValueAt(index);
        }
        else
        {
            return owner.Master.ValueAt(index);
        }
    }

    public override void Remove(int key)
    {
        MakeOwned();
        base.Remove(key);
    }

    public override void RemoveAt(int index)
    {
        MakeOwned();
        base.RemoveAt(index);
    }

    public object GetValue(int key)
    {
        if (GetState() != PropertyState.Slave)
        {
            return base[key];
        }
        else
        {
            return owner.Master.GetValue(key);
        }
    }

    public override bool HasKey(int key)
    {
        if (GetState() != PropertyState.Slave)
        {
            return base.HasKey(key);
        }
        else
        {
            return owner.Master.HasKey(key);
        }
    }

    public override bool ContainsKey(int key)
    {
        if (GetState() != PropertyState.Slave)
        {
            return base.ContainsKey(key);
        }
        else
        {
            return owner.Master.ContainsKey(key);
        }
    }

    public override int IndexOfKey(int index)
    {
        if (GetState() != PropertyState.Slave)
        {
            return base.IndexOfKey(index);
        }
        else
        {
            return owner.Master.IndexOfKey(index);
        }
    }

    public override void Clear()
    {
        MakeOwned();
        base.Clear();
    }

    public override void Put(int index, object value)
    {
        MakeOwned();
        base.Put(index, value);
    }

    public override bool ContainsAnyKey(params int[] keys)
    {
        if (GetState() != PropertyState.Slave)
        {
            return base.ContainsAnyKey(keys);
        }
        else
        {
            return owner.Master.ContainsAnyKey(keys);
        }
    }

    /// <summary>
    /// Gets state of the collection: <see cref="PropertyState.Local"/> - has own values, isn't linked to another collection 
    /// <see cref="PropertyState.Master"/> - has own values, is linked to another collection
    /// <see cref="PropertyState.Slave"/> - hasn't any own values and refer to another collection. 
    /// </summary>
    [DisplayName]
    internal PropertyState GetState()
    {
        // A collection without an owner is local.
        if (owner == null)
        {
            return PropertyState.Local;
        }

        return owner.Master == this ? PropertyState.Master : PropertyState.Slave;
    }

    /// <summary>
    /// Makes current collection be owner for own inherited collections.
    /// </summary>
    internal void MakeOwned()
    {
        if (owner != null)
        {
            // Makes this collection the master of its group, so writes land on this collection.
            owner.GetGroup().SetMaster(this);
        }
    }

    /// <summary>
    /// Gets the property value. If there is no such property in the current collection retrieves it from higher level. 
    /// </summary>
    internal object GetValueOrDefault(int key)
    {
        object value = GetValue(key);
        if (value == null)
        {
            return GetDefault(key);
        }

        return value;
    }

    /// <summary>
    /// Gets the value stored for the key in the parent collection.
    /// </summary>
    public object GetDefault(int key)
    {
        PropertyMap above = GetParentCollection();
        int index = above.IndexOfKey(key);
        // A key missing from the parent is an error, not null. The key is not shown in the message
        // because the format string has no placeholder.
        if (index < 0)
        {
            throw new InvalidOperationException(string.Format("Property not found.", key));
        }
        else
        {
            return above.ValueAt(index);
        }
    }

    /// <summary>
    /// Stores the value under the key. Checks previously inherited collections and clones them if needed.
    /// </summary>
    public void SetValue(int key, object value)
    {
        MakeOwned();
        base[key] = value;
    }

    /// <summary>
    /// Optimized collection.Add method with null check for value
    /// </summary>
    public void SetIfNotNull(int key, object value)
    {
        if (value != null)
        {
            SetValue(key, value);
        }
    }

    /// <summary>
    /// Optimized collection.Add method with value compare for value equality
    /// </summary>
    public void SetIfChanged(int key, object value)
    {
        object itemValue = GetDefault(key);
        // Stores the value unless it equals the parent's value. value must not be null; a key
        // missing from the parent throws.
        if (itemValue == null || !value.Equals(itemValue))
        {
            SetValue(key, value);
        }
    }

    /// <summary>
    /// Stores the value under the specified key and if isNew is set to false then clears the property.
    /// </summary>
    protected void SetOrRemove(int key, object value, bool isNew)
    {
        if (isNew)
            SetValue(key, value);
        else
            Remove(key);
    }

    /// <summary>
    /// Moves the property with the specified key to the destination collection.
    /// </summary>
    internal void MoveTo(PropertyMap destination, int key)
    {
        object value = GetValue(key);
        if (value != null)
        {
            // Removes the key here before setting it on the destination; null values are not
            // moved.
            Remove(key);
            destination.SetValue(key, value);
        }
    }

    /// <summary>
    /// Copies the property with the specified key to the destination collection, or clears it there if it is not set.
    /// </summary>
    internal void CopyValueTo(PropertyMap destination, int key)
    {
        object value = GetValue(key);
        if (value != null)
        {
            destination.SetValue(key, value);
            return;
        }

        // An unset source key clears the destination key, so the destination mirrors the source.
        destination.Remove(key);
    }

    /// <summary>
    /// Copies the properties with the specified keys to the destination collection, or clears them there if they are not set.
    /// </summary>
    internal void MoveKeysTo(PropertyMap destination, int[] keys)
    {
        foreach (int key in keys)
        {
            CopyValueTo(destination, key);
        }
    }

    /// <summary>
    /// Copies all properties from the current collection to the destination collection.
    /// </summary>
    internal void CopyAllTo(PropertyMap destination)
    {
        for (int i = 0; i < Count(); i++)
        {
            int key = KeyAt(i);
            destination.SetValue(key, this[key]);
        }
    }

    /// <summary>
    /// Copies the property with the specified key to the destination collection if it is set.
    /// </summary>
    internal void CopyIfPresent(PropertyMap destination, int key)
    {
        object value = this[key];
        if (value != null)
        {
            destination.SetValue(key, value);
        }
    }

    /// <summary>
    /// Adds value to the collection if it is not set.
    /// </summary>
    internal void SetIfAbsent(int key, object value)
    {
        if (!HasKey(key))
            SetValue(key, value);
    }

    /// <summary>
    /// A slave clones from its master's empty template, and the clone is always local.
    /// </summary>
    internal virtual PropertyMap Clone()
    {
        PropertyMap clone = GetState() == PropertyState.Slave
            ? (PropertyMap)owner.Master.CloneEmpty()
            : (PropertyMap)CloneEmpty();

        clone.owner = null;
        for (int i = 0; i < Count(); i++)
        {
            object cloneValue;

            int key = KeyAt(i);
            object value = ValueAt(i);
            if (value is IFlagged flagged)
            {
                // Fixed-size values are skipped. FontInfo4 values are shared by reference and
                // other flagged values are deep-cloned.
                if (flagged.IsFixedSize())
                    continue;

                if (value is FontInfo4)
                    cloneValue = value;
                else
                    cloneValue = flagged.Clone();
            }
            else
            {
                cloneValue = value;
            }

            clone[key] = cloneValue;
        }
        return clone;
    }

    internal void CopyEntriesTo(PropertyMap destination)
    {
        CopyWithTransform(destination, null);
    }

    internal void CopyTo(PropertyMap destination, bool includeParent)
    {
        if (includeParent)
        {
            GetParentCollection().CopyEntriesTo(destination);
        }

        CopyEntriesTo(destination);
    }

    internal void CopyWithTransform(PropertyMap destination, AttributeSetterBase setter)
    {
        if (destination == null)
            throw new ArgumentNullException(nameof(destination));

        for (int i = 0; i < Count(); i++)
        {
            int key = KeyAt(i);
            object value = ValueAt(i);
            CopyValue(destination, key, value, setter);
        }
    }

    /// <summary>
    /// Copy the value from the key to the key in the destination.
    /// </summary>
    private static void CopyValue(PropertyMap destination, int key, object value, AttributeSetterBase setter)
    {
        object realValue;

        if (value is IFlagged flagged)
        {
            if (flagged.IsFixedSize())
                return;

            if (flagged is INodeLink link)
            {
                // A node-link value merges with the destination's existing value instead of
                // replacing it.
                INodeLink existing = (INodeLink)destination[key];
                realValue = link.Merge(existing);
            }
            else if (flagged is FontInfo4)
                realValue = flagged;
            else
                realValue = flagged.Clone();
        }
        else if (value is BoolValueWrapper wrapper)
        {
            // A BoolValueWrapper is resolved against the destination's current state before
            // storing.
            realValue = wrapper.Resolve(destination, key);
        }
        else
        {
            realValue = value;
        }

        // A setter, when given, stores the value instead of the plain indexer.
        if (setter != null)
        {
            setter.Apply(destination, key, realValue);
            return;
        }

        destination[key] = realValue;
    }

    internal void CopyKeysTo(PropertyMap destination, int[] keys)
    {
        if (destination == null)
            throw new ArgumentNullException(nameof(destination));
        if (keys == null)
            throw new ArgumentNullException(nameof(keys));

        foreach (int key in keys)
        {
            object value = this[key];
            if (value != null)
            {
                CopyValue(destination, key, value, null);
            }
        }
    }

    /// <summary>
    /// Merges properties from the specified collection into this collection.
    /// </summary>
    internal void FillMissingFrom(PropertyMap pProps)
    {
        // The key -1 stands for no key being ignored.
        FillMissingFromExcept(pProps, new int[] { -1 });
    }

    /// <summary>
    /// Merges properties from the specified collection into this collection, skipping the ignored keys.
    /// </summary>
    internal void FillMissingFromExcept(PropertyMap pProps, int[] ignoreKeys)
    {
        if (pProps == null)
            throw new ArgumentNullException(nameof(pProps));

        for (int i = 0; i < pProps.Count(); i++)
        {
            int id = pProps.KeyAt(i);

            // Ignored keys and inherit-flag keys are never merged.
            if (ArrayUtil2.Contains(ignoreKeys, id) || IsInheritFlagKey(id))
                continue;

            int j = IndexOfKey(id);
            if (j >= 0)
            {
                object propsVal = pProps.ValueAt(i);
                object thisVal = ValueAt(j);

                // A value equal to the incoming one is removed rather than kept, so this
                // collection keeps only differences.
                if (ValuesMatch(thisVal, propsVal))
                {
                    RemoveAt(j);
                    continue;
                }

                MergeValue(thisVal, propsVal);
                continue;
            }

            // A key that is absent takes the parent's value. Flagged values are cloned, except
            // FontInfo4, before the incoming value is merged.
            var val = GetDefault(id);

            if (val is IFlagged flaggedVal)
            {
                if (!(val is FontInfo4))
                    val = flaggedVal.Clone();

                object propsVal = pProps.ValueAt(i);
                MergeValue(val, propsVal);
            }

            this[id] = val;
        }
    }

    internal void RemoveInvalidKeys()
    {
        // Goes over a copied key array so that Remove can run during the loop.
        foreach (int id in GetKeys())
        {
            if (IsInheritFlagKey(id)) Remove(id);
        }
    }

    /// <summary>
    /// Keys for inherit flags. These are excluded from merging and removed by RemoveInvalidKeys.
    /// </summary>
    private static bool IsInheritFlagKey(int id)
    {
        switch (id)
        {
            case 12:
            case 13:
            case 14:
            case 15:
            case 30:
            case 40:
            case 890:
            case 1125:
            case 1580:
            case 1610:
            case 1620:
            case 1630:
            case 1640:
            case 5103:
            case 5106:
            case 5107:
            case 9999:
            case 10010:
                return true;
        }

        return false;
    }

    internal bool EqualsExcept(PropertyMap pProperties, int[] ignoreKeys)
    {
        return ContentsEqual(this, pProperties, ignoreKeys);
    }

    internal bool HasExtraEntries(int[] noKeys)
    {
        for (int i = 0; i < Count(); i++)
        {
            int key = KeyAt(i);

            if (ArrayUtil2.IndexOf(noKeys, 0, noKeys.Length, key) < 0 && !IsFixedValue(ValueAt(i)))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Walks both collections in key order in step. Keys on one side only must be fixed-size
    /// values. Stops at the first mismatch.
    /// </summary>
    internal static bool ContentsEqual(PropertyMap first, PropertyMap second, int[] ignoreKeys)
    {
        bool result;
        int i = 0, j = 0;
        bool xHasValue;
        int xKey = 0;
        bool yHasValue;
        int yKey = 0;

        result = true;

        do
        {
            xHasValue = NextKey(first, ref i, ref xKey, ignoreKeys);
            yHasValue = NextKey(second, ref j, ref yKey, ignoreKeys);
            if (!xHasValue && !yHasValue) break;

            // When the keys differ, the side whose key the other does not hold advances alone.
            if (xHasValue & yHasValue && xKey != yKey)
            {
                if (second.HasKey(xKey)) xHasValue = false;
                else yHasValue = false;
            }

            // Compare them.
            if (xHasValue & yHasValue)
            {
                result = first.ValueAt(i++).Equals(second.ValueAt(j++));
            }
            else if (xHasValue)
            {
                result = IsFixedValue(first.ValueAt(i++));
            }
            else
            {
                result = IsFixedValue(second.ValueAt(j++));
            }
        } while (result);

        return result;
    }

    private static bool IsFixedValue(object value)
    {
        return (value is IFlagged flaggedVal) && flaggedVal.IsFixedSize();
    }

    /// <summary>
    /// Removes properties whose values equal those in the parent collection.
    /// </summary>
    internal void ClearDefaults()
    {
        PropertyMap defaults = GetParentCollection();

        RemoveEqualDefaults(defaults);
    }

    /// <summary>
    /// Removes properties whose values equal those in the <paramref name="template" /> collection.
    /// </summary>
    internal void RemoveEqualDefaults(PropertyMap template)
    {
        // Removes only values equal to a non-null template value. Keys missing from the template
        // are left alone.
        for (int i = 0; i < template.Count(); i++)
        {
            int id = template.KeyAt(i);
            int j = IndexOfKey(id);

            if (j >= 0)
            {
                object templateValue = template.ValueAt(i);
                object ourValue = ValueAt(j);

                if (templateValue != null && templateValue.Equals(ourValue))
                    RemoveAt(j);
            }
        }
    }

    internal int[] GetKeys()
    {
        int[] array = new int[Count()];

        for (int i = 0; i < Count(); i++)
        {
            array[i] = KeyAt(i);
        }

        return array;
    }

    /// <summary>
    /// Advances to the next key that is not among the ignored keys.
    /// </summary>
    private static bool NextKey(PropertyMap pProperties, ref int position, ref int key, int[] ignoreKeys)
    {
        int count = pProperties.Count();
        int ignoreKeysCount = ignoreKeys != null ? ignoreKeys.Length : 0;

        while (position < count)
        {
            key = pProperties.KeyAt(position);

            if (ignoreKeys == null || ArrayUtil2.IndexOf(ignoreKeys, 0, ignoreKeysCount, key) < 0)
            {
                return true;
            }

            position++;
        }

        return false;
    }

    private static bool ValuesMatch(object obj, object obj2)
    {
        if (!(obj is IMatchable matchable))
        {
            return obj2.Equals(obj);
        }

        return matchable.Matches((IMatchable)obj2);
    }

    private static void MergeValue(object thisVal, object propsVal)
    {
        if (thisVal is INodeLink link)
        {
            link.CopyFrom((INodeLink)propsVal);
        }
    }

    public override int GetHashCode()
    {
        int hashCode = 0;

        for (int i = 0; i < Count(); i++)
        {
            int id = KeyAt(i);
            if (IsFixedValue(ValueAt(i)))
                continue;
            hashCode += id;
            // Hashes keys of non-fixed values only; values are ignored, so equal collections hash alike.
            hashCode += (hashCode << 10);
            hashCode ^= (hashCode >> 6);
        }

        return hashCode;
    }

    internal int ComputeHashExcept(int[] ignoreKeys)
    {
        int hashCode = 0;

        for (int i = 0; i < Count(); i++)
        {
            int id = KeyAt(i);
            object val = ValueAt(i);

            if (ArrayUtil2.IndexOf(ignoreKeys, 0, ignoreKeys.Length, id) < 0 && !IsFixedValue(val))
            {
                // 397 mixing: keys and values are hashed, entries with fixed values are skipped to
                // match ContentsEqual.
                hashCode = (hashCode * 397) ^ id.GetHashCode();

                if (val != null)
                    hashCode = (hashCode * 397) ^ val.GetHashCode();
            }
        }

        return hashCode;
    }

    /// <summary>
    /// Checks whether the collection holds the same properties.
    /// </summary>
    public bool EqualsCollection(PropertyMap collection)
    {
        if (collection == null) return false;
        if (ReferenceEquals(this, collection)) return true;

        return EqualsExcept(collection, null);
    }

    /// <summary>
    /// Checks whether the collection holds the same properties.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        if (ReferenceEquals(this, obj)) return true;

        return EqualsCollection(obj as PropertyMap);
    }

    /// <summary>
    /// Returns true if the value for the key is not set or equals the parent collection's value.
    /// </summary>
    internal bool IsDefaultValue(int key)
    {
        object val = GetValue(key);

        if (val == null)
            return true;

        // A set value with no parent value counts as not default; a key missing from the parent
        // throws in GetDefault.
        object hval = GetDefault(key);

        if (hval == null)
            return false;

        return val.Equals(hval);
    }

    internal PropertyOwner GetOwner()
    {
        return owner;
    }

    /// <summary>
    /// Sets the collection's owner.
    /// </summary>
    internal void SetOwner(PropertyOwner graph)
    {
        owner = graph;
    }

    private PropertyOwner owner;
}
