/*
 * Keeps nine typed settings in a layered attribute store keyed by jml values, with get and set
 * pairs that box values into the store and cast them back out. A shared defaults instance, built
 * once by MakePseudo, is attached to each new bag through a ChangeHandler. AttachChangeHandler
 * attaches another bag the same way. CloneSettings copies the object and gives the copy the result
 * of store.athd() in place of the store it would otherwise share.
 */
using System.Runtime.CompilerServices;

internal sealed class PropertyBag : ShallowCloneable
{
    /// <summary>
    /// While MakePseudo runs, this field is still null, so the bag created there receives a
    /// ChangeHandler whose owner is null.
    /// </summary>
    private static readonly PropertyBag defaults = MakePseudo();

    static PropertyBag MakePseudo()
    {
        PropertyBag pseudo = new PropertyBag();
        // Each of the nine jml keys read by the accessors below gets a value here.
        pseudo.SetValue(jml.IsEnabled, false);
        pseudo.SetValue(jml.FirstLength, new NullableIndex(-1));
        pseudo.SetValue(jml.SecondLength, new NullableIndex(-1));
        pseudo.SetValue(jml.IsFlagged, false);
        pseudo.SetValue(jml.NumberStyle, default(FormatKind2));
        pseudo.SetValue(jml.Alignment, OrderKind.Inherit);
        pseudo.SetValue(jml.WrapMode, ChannelState.Enabled);
        pseudo.SetValue(jml.UnitKind, default(ModeKind3));
        pseudo.SetValue(jml.SpacingMode, ZoneKind.Auto);
        return pseudo;
    }

    private IAttributeStore2 store = new LayeredValueStore();

    internal PropertyBag()
    {
        store.athc(new ChangeHandler(defaults));
    }

    internal override void Apply(INodeVisitor2 visitor)
    {
        visitor.VisitBookmark(this);
    }

    [SpecialName]
    internal override gbh GetValue() { return gbh.Bookmark; }

    internal PropertyBag CloneSettings()
    {
            // MemberwiseClone copies only the store reference, so without the next line the clone
            // and this bag would share one store.
            PropertyBag clone = (PropertyBag)MemberwiseClone();

            clone.store = store.athd();

            if (cqbe())
            {
                clone.aybg(cqbd());
            }

        return clone;
    }

    internal override ShallowCloneable ShallowClone() { return CloneSettings(); }

    /// <summary>
    /// Getters unbox with a cast, so a stored value of another type, or null for these value-type
    /// settings, throws when it is read.
    /// </summary>
    internal bool GetIsEnabled() { return (bool)GetValue(jml.IsEnabled); }
    internal void SetIsEnabled(bool v) { SetValue(jml.IsEnabled, v); }

    internal NullableIndex GetFirstLength() { return (NullableIndex)GetValue(jml.FirstLength); }
    internal void SetFirstLength(NullableIndex v) { SetValue(jml.FirstLength, v); }

    internal NullableIndex GetSecondLength() { return (NullableIndex)GetValue(jml.SecondLength); }
    internal void SetSecondLength(NullableIndex v) { SetValue(jml.SecondLength, v); }

    internal bool GetIsFlagged() { return (bool)GetValue(jml.IsFlagged); }
    internal void SetIsFlagged(bool v) { SetValue(jml.IsFlagged, v); }

    internal FormatKind2 GetNumberStyle() { return (FormatKind2)GetValue(jml.NumberStyle); }
    internal void SetNumberStyle(FormatKind2 v) { SetValue(jml.NumberStyle, v); }

    internal OrderKind GetAlignment() { return (OrderKind)GetValue(jml.Alignment); }
    internal void SetAlignment(OrderKind v) { SetValue(jml.Alignment, v); }

    internal ChannelState GetWrapMode() { return (ChannelState)GetValue(jml.WrapMode); }
    internal void SetWrapMode(ChannelState v) { SetValue(jml.WrapMode, v); }

    internal ModeKind3 GetUnitKind() { return (ModeKind3)GetValue(jml.UnitKind); }
    internal void SetUnitKind(ModeKind3 v) { SetValue(jml.UnitKind, v); }

    internal ZoneKind GetSpacingMode() { return (ZoneKind)GetValue(jml.SpacingMode); }
    internal void SetSpacingMode(ZoneKind v) { SetValue(jml.SpacingMode, v); }

    internal object GetValue(jml key)
    {
        return store.athc((int)key);
    }

    internal void SetValue(jml key, object value)
    {
        store.athc((int)key, value);
    }

    internal object GetStoredValue(jml key)
    {
        return store.athe((int)key);
    }

    internal bool HasStoredValue(jml key)
    {
        return store.athf((int)key);
    }

    internal void AttachChangeHandler(PropertyBag parent)
    {
        store.athc(new ChangeHandler(parent));
    }

    private sealed class ChangeHandler : IBuilderChain
    {
        private PropertyBag owner;

        public ChangeHandler(PropertyBag owner)
        {
            this.owner = owner;
        }
    }
}
