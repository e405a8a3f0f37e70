/*
 * Routes named property writes into an entry collection chosen at construction: a configured
 * factory when a node is given, else a default one. WriteFile looks up the lowercased name;
 * non-inherited properties become coded values stored by index, inherited ones go to the
 * property's ApplyBorder with this binder as sink, and unknown names are reported to the
 * resolver's defaults rather than thrown.
 */
using System;

/// <exclude />
internal class ParameterBinder : IFileSink
{
    #region Private fields

    private EntryCollection10 entries;
    private StyleResolver resolver;

    #endregion

    #region Public methods

    /// <exclude />
    public ParameterBinder(StyleResolver resolver, IDocumentNode2 node)
    {
        this.resolver = resolver;
        if (node != null)
        {
            entries = new ConfiguredItemFactory(new ObjectFlagTable(resolver), node, resolver);
            return;
        }

        entries = new DefaultItemFactory(resolver);
    }

    /// <exclude />
    public EntryCollection10 GetBinder()
    {
        return entries;
    }
    #endregion

    /// <exclude />
    public void WriteFile(string name, IValueAccessor accessor, bool isCreateNewEntry)
    {
        int index = this.resolver.GetPropertyIndexByName(name.ToLowerInvariant());
        if (index != -1)
        {
            OperandBuilder builder = this.resolver.GetProperty(index);
            if (!this.resolver.IsInherited(index))
            {
                CodedValue value = builder.CreateExpression(accessor, this.resolver);
                // Any code other than 2 combined with an accessor override raises a range error;
                // without an override the value is stored.
                if (value.GetCode() != 2)
                {
                    if (accessor.GetOverride() != null)
                    {
                        throw CharTables.CreateRangeError(name);
                    }
                }

                entries.SetEntry(index, value, isCreateNewEntry);
                return;
            }
            (builder as PropertyWriterBase).ApplyBorder(this.resolver, this, accessor, isCreateNewEntry);
            return;
        }

        this.resolver.GetDefaults().Notify(new Observer(string.Format(ResourceStrings2.GetString(-923581699), name)));
    }
}
