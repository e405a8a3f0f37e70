/*
 * Reads this registry's settings from its options tree and indexes resolvers from its context. The
 * constructor sets the enabled flag from a numeric child. It lower-cases the mode child, or uses a
 * default mode when that child is missing. It picks a formatter string for two known modes, or
 * null for any other mode. It then fills two dictionaries, keyed by each TaggedValue's dokk, with
 * resolvers whose type key matches one of two kinds. All state is set once in the constructor
 * through private setters, and only the getters are public.
 */
using System;
using System.Collections.Generic;

internal sealed class PluginRegistry : ObjectDescriptor
{
    private Dictionary<string, GeometryEntity> primaryHandlers;

    private Dictionary<string, ContentElement> secondaryHandlers;

    private string mode;

    private bool enabled;

    public PluginRegistry(ResourceContext context, string name)
        : base(context, name)
    {
        TreeNode7 enabledNode = GetOptions().FindChild(ResourceStrings2.GetString(-923364392));
        if (enabledNode != null)
        {
            // Any value above zero enables the registry; when the child is missing, enabled keeps
            // its default of false.
            SetEnabled(enabledNode.content.__nbb77e371f4f51b2501f3cd6f(0) > 0);
        }
        TreeNode7 modeNode = GetOptions().FindChild(ResourceStrings2.GetString(-923364425));
        if (modeNode != null)
        {
            // Lower-casing with the invariant culture normalizes the mode before it is compared
            // with the fixed strings below.
            SetMode(modeNode.content.__nc6a06b0058f2c10e37c2a134(0).ToLowerInvariant());
        }
        else
        {
            SetMode(ResourceStrings2.GetString(-923364476));
        }
        string currentMode = GetMode();
        string formatter;
        if (currentMode == ResourceStrings2.GetString(-923364476))
        {
            formatter = ResourceStrings2.GetString(-923364454);
        }
        else if (currentMode == ResourceStrings2.GetString(-923364472))
        {
            formatter = ResourceStrings2.GetString(-923364485);
        }
        else
        {
            formatter = null;
        }
        InitializeFormatter(formatter);
        // Both dictionaries must exist before the loop below adds to them.
        SetPrimaryHandlers(new Dictionary<string, GeometryEntity>());
        SetSecondaryHandlers(new Dictionary<string, ContentElement>());
        // The filter keeps only entries of the two handled type keys, so the branches below see
        // nothing else.
        foreach (TaggedValue entry in GetContext().bxws().FindAll(value =>
            value.dokl.GetTypeKey() == ResourceStrings2.GetString(-923358931)
            || value.dokl.GetTypeKey() == ResourceStrings2.GetString(-923358636)))
        {
            string typeKey = entry.dokl.GetTypeKey();
            if (typeKey == ResourceStrings2.GetString(-923358931))
            {
                if (entry.dokl.GetResolver() != null)
                {
                    // Entries with a null resolver are skipped. A repeated dokk makes
                    // Dictionary.Add throw ArgumentException, and a resolver of another type makes
                    // the cast throw InvalidCastException.
                    GetPrimaryHandlers().Add(entry.dokk, (GeometryEntity)entry.dokl.GetResolver());
                }
            }
            else if (typeKey == ResourceStrings2.GetString(-923358636))
            {
                if (entry.dokl.GetResolver() != null)
                {
                    GetSecondaryHandlers().Add(entry.dokk, (ContentElement)entry.dokl.GetResolver());
                }
            }
        }
    }

    public Dictionary<string, GeometryEntity> GetPrimaryHandlers()
    {
        return primaryHandlers;
    }

    private void SetPrimaryHandlers(Dictionary<string, GeometryEntity> handlers)
    {
        primaryHandlers = handlers;
    }

    public Dictionary<string, ContentElement> GetSecondaryHandlers()
    {
        return secondaryHandlers;
    }

    private void SetSecondaryHandlers(Dictionary<string, ContentElement> handlers)
    {
        secondaryHandlers = handlers;
    }

    public string GetMode()
    {
        return mode;
    }

    private void SetMode(string value)
    {
        mode = value;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    private void SetEnabled(bool value)
    {
        enabled = value;
    }
}
