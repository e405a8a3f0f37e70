/*
 * Wraps a CodedValue and, at construction, derives a CssLength from it through CssLength.FromAny.
 * Instances come only from the static Create method, because the constructor is private. IsLocked
 * reports whether that stored length is auto. GetLockState returns the same stored length, typed
 * as WeightedOwner.
 */
using System.CodeDom.Compiler;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Security.Principal;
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
using ZenviNor.FileFormats.Cad.ExplodingStrategies;
using ZenviNor.Internal.Ms;

internal sealed class ResourceWrapper : TypedWrapper
{
    /// <summary>
    /// Computed once in the constructor; neither method recomputes it.
    /// </summary>
    private readonly CssLength cssLength;

    private ResourceWrapper(CodedValue value) : base(value)
    {
        cssLength = CssLength.FromAny(value);
    }

    internal static ResourceWrapper Create(CodedValue value)
    {
        return new ResourceWrapper(value);
    }

    /// <summary>
    /// True exactly when the stored length is auto.
    /// </summary>
    public bool IsLocked()
    {
        return cssLength.IsAuto();
    }

    public WeightedOwner GetLockState()
    {
        return cssLength;
    }
}
