/*
 * Holds eight optional values (priority, enabled, slot, scale, style, layer, weights, transform)
 * and tracks for each one whether it has been assigned. Assignment state lives in a dictionary
 * keyed by the entries of the static PropertyNames table. Every setter stores its value, marks its
 * name as assigned and raises the dirty flag. Every getter throws ArgumentException while its name
 * is still unassigned, so callers use the Has methods to test first. Each instance also carries a
 * GUID made at construction and a loaded flag that only callers change.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Security.Principal;
using System.Text;
using ZenviNor.ExternalDependencies;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttributeDefinition;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.DataTypes;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Entities;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.FileStructure;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Objects;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Xrecord;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.XrecordOrFileStructure;
using ZenviNor.FileFormats.Cad.CadObjects.Enums;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.Insert;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectReactor;
using ZenviNor.FileFormats.Cad.CadObjects.OldDimension;
using ZenviNor.FileFormats.Cad.CadObjects.Tolerance;
using ZenviNor.FileFormats.Cad.CadObjects.UniformResource;
using ZenviNor.FileFormats.Cad.CadObjects.XRefs;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.ExplodingStrategies;
using ZenviNor.Internal.Ms;
using ZenviNor.Loading;
using ZenviNor.ObjectFilter;
using ZenviNor.Sources;
using System.Runtime.Hosting;
using System.Security;
using System.Collections.Generic;

[StringValue]
internal sealed class ConfigurationSet2
{
    /// <summary>
    /// The index of each name decides which value it guards: 0 priority, 1 enabled, 2 slot, 3
    /// scale, 4 style, 5 layer, 6 weights, 7 transform. The constructor adds every entry as a
    /// dictionary key, so the names must be distinct or construction throws.
    /// </summary>
    internal static readonly string[] PropertyNames = new string[]
    {
        ResourceStrings2.GetString(-923692742),
        ResourceStrings2.GetString(-923692764),
        ResourceStrings2.GetString(-923692779),
        ResourceStrings2.GetString(-923692319),
        ResourceStrings2.GetString(-923692345),
        ResourceStrings2.GetString(-923692322),
        ResourceStrings2.GetString(-923692364),
        ResourceStrings2.GetString(-923692406)
    };

    /// <summary>
    /// Maps each property name to whether its setter, or the two-argument constructor, has run.
    /// </summary>
    private readonly Dictionary<string, bool> assignedFlags = new Dictionary<string, bool>(PropertyNames.Length);

    /// <summary>
    /// Chains to the parameterless constructor first, so every key exists before the enabled and
    /// priority flags are set to true. Unlike the setters, it leaves dirty false.
    /// </summary>
    [ObsoleteAttribute]
    public ConfigurationSet2(bool enabled, int priority) : this()
    {
        assignedFlags[PropertyNames[1]] = true;
        this.enabled = enabled;
        assignedFlags[PropertyNames[0]] = true;
        this.priority = priority;
    }

    /// <summary>
    /// Created fresh for each instance and never changed afterwards.
    /// </summary>
    private readonly Guid identifier;
    private bool enabled;
    private int priority;
    private int slot;
    private double scale;
    private RectBounds style;
    private RectangleBounds layer;
    private double[] weights;
    private AffineMatrix5 transform;
    private bool loaded;
    private bool dirty;

    /// <summary>
    /// Every key starts false, so every getter throws until its setter runs.
    /// </summary>
    public ConfigurationSet2()
    {
        identifier = System.Guid.NewGuid();
        foreach (string propertyName in PropertyNames)
        {
            assignedFlags.Add(propertyName, false);
        }
    }

    /// <summary>
    /// Throws rather than returning a default false, so a value that was never set cannot be read
    /// as a real one.
    /// </summary>
    public bool GetEnabled()
    {
        if (!assignedFlags[PropertyNames[1]])
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923692385));
        }
        return enabled;
    }

    /// <summary>
    /// Marks the object dirty even when the new value equals the old one.
    /// </summary>
    public void SetEnabled(bool value)
    {
        enabled = value;
        assignedFlags[PropertyNames[1]] = true;
        SetDirty(true);
    }

    public int GetPriority()
    {
        if (!assignedFlags[PropertyNames[0]])
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923692474));
        }
        return priority;
    }

    public void SetPriority(int value)
    {
        priority = value;
        assignedFlags[PropertyNames[0]] = true;
        SetDirty(true);
    }

    public int GetSlot()
    {
        if (!assignedFlags[PropertyNames[2]])
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923692508));
        }
        return slot;
    }

    public void SetSlot(int value)
    {
        slot = value;
        assignedFlags[PropertyNames[2]] = true;
        SetDirty(true);
    }

    public double GetScale()
    {
        if (!assignedFlags[PropertyNames[3]])
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923692534));
        }
        return scale;
    }

    public void SetScale(double value)
    {
        scale = value;
        assignedFlags[PropertyNames[3]] = true;
        SetDirty(true);
    }

    public RectBounds GetStyle()
    {
        if (!assignedFlags[PropertyNames[4]])
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923692038));
        }
        return style;
    }

    public void SetStyle(RectBounds value)
    {
        style = value;
        assignedFlags[PropertyNames[4]] = true;
        SetDirty(true);
    }

    public RectangleBounds GetLayer()
    {
        if (!assignedFlags[PropertyNames[5]])
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923692116));
        }
        return layer;
    }

    public void SetLayer(RectangleBounds value)
    {
        layer = value;
        assignedFlags[PropertyNames[5]] = true;
        SetDirty(true);
    }

    public AffineMatrix5 GetTransform()
    {
        if (!assignedFlags[PropertyNames[7]])
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923692132));
        }
        return transform;
    }

    public void SetTransform(AffineMatrix5 value)
    {
        transform = value;
        assignedFlags[PropertyNames[7]] = true;
        SetDirty(true);
    }

    public bool HasEnabled()
    {
        return IsAssigned(PropertyNames[1]);
    }

    public bool HasPriority()
    {
        return IsAssigned(PropertyNames[0]);
    }

    public bool HasSlot()
    {
        return IsAssigned(PropertyNames[2]);
    }

    public bool HasScale()
    {
        return IsAssigned(PropertyNames[3]);
    }

    public bool HasLayer()
    {
        return IsAssigned(PropertyNames[5]);
    }

    public bool HasStyle()
    {
        return IsAssigned(PropertyNames[4]);
    }

    public bool HasWeights()
    {
        return IsAssigned(PropertyNames[6]);
    }

    public bool HasTransform()
    {
        return IsAssigned(PropertyNames[7]);
    }

    /// <summary>
    /// Returns the stored array itself, so changes made through it alter this object without
    /// setting the dirty flag.
    /// </summary>
    public double[] GetWeights()
    {
        if (!assignedFlags[PropertyNames[6]])
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923692221));
        }
        return weights;
    }

    /// <summary>
    /// Keeps the caller's array reference, not a copy; a null value still counts as assigned.
    /// </summary>
    public void SetWeights(double[] value)
    {
        weights = value;
        assignedFlags[PropertyNames[6]] = true;
        SetDirty(true);
    }

    internal bool GetLoaded()
    {
        return loaded;
    }

    /// <summary>
    /// Unlike the property setters, this does not touch the dirty flag.
    /// </summary>
    internal void SetLoaded(bool value)
    {
        loaded = value;
    }

    internal System.Guid GetIdentifier()
    {
        return identifier;
    }

    internal bool GetDirty()
    {
        return dirty;
    }

    /// <summary>
    /// Every property setter calls this with true; nothing in this class clears it again.
    /// </summary>
    internal void SetDirty(bool value)
    {
        dirty = value;
    }

    /// <summary>
    /// Returns false for any name outside PropertyNames instead of throwing, as a direct dictionary
    /// lookup would.
    /// </summary>
    internal bool IsAssigned(string propertyName)
    {
        if (assignedFlags.ContainsKey(propertyName))
        {
            return assignedFlags[propertyName];
        }
        return false;
    }
}
