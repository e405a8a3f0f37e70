/// <summary>
/// Supplies IFC objects and typed reads of indexed strings. Each factory class builds a new
/// instance of one IFC2X3, IFC4 or IFC4X3 class on every call; one of them implements
/// IIfcTypeProvider and builds a select type instead of an entity. TypedValueReader3 takes the
/// string at an index of a ContextScope that also implements IStringLookup2 and turns it into an
/// int, double or normalized string through TextUtilities, or tests whether it is empty. Each of
/// these four reads first checks for null, then the index range, then the interface.
/// </summary>
internal sealed class PropertyEnumeratedValue2X3Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        // A new object is returned on each call, so results from these factories never share an
        // instance.
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPropertyEnumeratedValue2X3();
    }
}

internal sealed class FlowStorageDevice2X3Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcFlowStorageDevice2X3();
    }
}

internal sealed class StructuralLoadTemperature2X3Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new
        ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcStructuralLoadTemperature2X3();
    }
}

internal sealed class FlowTerminal2X3Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcFlowTerminal2X3();
    }
}

internal sealed class ElementQuantity2X3Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcElementQuantity2X3();
    }
}

internal sealed class RectangleHollowProfileDef4Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        // IFC4 entities are built here and in the next factory; the five factories above build
        // IFC2X3 entities and the ones below IFC4X3.
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcRectangleHollowProfileDef4();
    }
}

internal sealed class DistributionChamberElementType4Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcDistributionChamberElementType4();
    }
}

internal sealed class Building4X3Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcBuilding4X3();
    }
}

internal sealed class Evaporator4X3Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcEvaporator4X3();
    }
}

/// <summary>
/// Unlike its neighbours, this factory implements IIfcTypeProvider and returns an IIfcType rather
/// than an entity.
/// </summary>
internal sealed class DocumentSelect4X3Factory : IIfcTypeProvider {
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDocumentSelect4X3();
    }
}

internal sealed class GeographicElementType4X3Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcGeographicElementType4X3();
    }
}

internal sealed class StyledRepresentation4X3Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcStyledRepresentation4X3();
    }
}

/// <summary>
/// Implements IStringLookup by reading raw strings from a scope and converting them; it keeps no
/// state of its own.
/// </summary>
internal sealed class TypedValueReader3 : IStringLookup {
    /// <summary>
    /// Throws ArgumentNullException for a null scope, ArgumentOutOfRangeException when index is
    /// negative or not below the value of scope.__n3c3896ea09e34eafeb6589ff(), and
    /// ArgumentException when scope is not an IStringLookup2; only then is the string parsed by
    /// TextUtilities.ParseInt.
    /// </summary>
    public int GetIntValue(ContextScope scope, int index) {
        if (scope == null) {
            throw
            new System.ArgumentNullException(ResourceStrings2.GetString(-923464084), ResourceStrings2.GetString(-923464079));
        }

        // The null test comes first so this call is never made on null; the upper bound is
        // exclusive, so an index equal to the returned value is rejected.
        if (scope.__n3c3896ea09e34eafeb6589ff() <= index || index < 0) {
            throw
            new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923464134),
            ResourceStrings2.GetString(-923464177));
        }

        if (!(scope is IStringLookup2)) {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923463776), ResourceStrings2.GetString(-923463870));
        }

        return TextUtilities.ParseInt(((IStringLookup2)scope).GetString(index));
    }

    /// <summary>
    /// Same three checks in the same order as GetIntValue, then the string is parsed with
    /// TextUtilities.ParseDouble.
    /// </summary>
    public double GetDoubleValue(ContextScope scope, int index) {
        if (scope == null) {
            throw
            new System.ArgumentNullException(ResourceStrings2.GetString(-923463849), ResourceStrings2.GetString(-923463844));
        }

        if (scope.__n3c3896ea09e34eafeb6589ff() <= index || index < 0) {
            throw
            new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923467548),
            ResourceStrings2.GetString(-923467543));
        }

        if (!(scope is IStringLookup2)) {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923467639), ResourceStrings2.GetString(-923467734));
        }

        return TextUtilities.ParseDouble(((IStringLookup2)scope).GetString(index));
    }

    /// <summary>
    /// Same checks again; the string is passed through TextUtilities.Normalize rather than returned
    /// as read.
    /// </summary>
    public string GetStringValue(ContextScope scope, int index) {
        if (scope == null) {
            throw
            new System.ArgumentNullException(ResourceStrings2.GetString(-923467713), ResourceStrings2.GetString(-923467772));
        }

        if (scope.__n3c3896ea09e34eafeb6589ff() <= index || index < 0) {
            throw
            new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923467318),
            ResourceStrings2.GetString(-923467297));
        }

        if (!(scope is IStringLookup2)) {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923467395), ResourceStrings2.GetString(-923467492));
        }

        return TextUtilities.Normalize(((IStringLookup2)scope).GetString(index));
    }

    /// <summary>
    /// Returns true when the string is null or empty and, with ignoreWhitespace, also when it is
    /// only whitespace. Example: a string of two spaces gives false when ignoreWhitespace is false
    /// and true when it is true.
    /// </summary>
    public bool HasFlag(ContextScope scope, int index, bool ignoreWhitespace) {
        if (scope == null) {
            throw
            new System.ArgumentNullException(ResourceStrings2.GetString(-923467039), ResourceStrings2.GetString(-923467018));
        }

        if (scope.__n3c3896ea09e34eafeb6589ff() <= index || index < 0) {
            throw
            new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923467074),
            ResourceStrings2.GetString(-923467133));
        }

        if (!(scope is IStringLookup2)) {
            throw
            new System.ArgumentException(ResourceStrings2.GetString(-923467229), ResourceStrings2.GetString(-923466812));
        }

        string value = ((IStringLookup2)scope).GetString(index);
        if (string.IsNullOrEmpty(value)) {
            return true;
        }

        // Trim runs only when ignoreWhitespace is true, because the && operator stops at a false
        // left side.
        return ignoreWhitespace && string.IsNullOrEmpty(value.Trim());
    }

    /// <summary>
    /// Rejects a null sequence, then leaves the joining to TextUtilities.JoinLines.
    /// </summary>
    public string JoinNames(System.Collections.Generic.IEnumerable<string>
    names) {
        if (names == null) {
            throw
            new System.ArgumentNullException(ResourceStrings2.GetString(-923466807), ResourceStrings2.GetString(-923466786));
        }

        return TextUtilities.JoinLines(names);
    }

    /// <summary>
    /// Rejects null text, then leaves the splitting to TextUtilities.SplitLines.
    /// </summary>
    public string[] SplitNames(string text) {
        if (text == null) {
            throw
            new System.ArgumentNullException(ResourceStrings2.GetString(-923466850), ResourceStrings2.GetString(-923466909));
        }

        return TextUtilities.SplitLines(text);
    }
}
