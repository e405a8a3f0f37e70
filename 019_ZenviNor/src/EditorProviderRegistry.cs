/*
 * Builds ValueNode objects from a line of text by keyword, through one shared instance from
 * GetInstance. The static constructor fills two tables that map resource-string keys to factory
 * delegates taking a VersionParser, so a factory can vary its result by version. CreateByKeyword
 * tries two keywords anywhere in the text, then looks up the first space-separated token.
 * CreateByPattern searches the text for a placeholder key and also returns the name found there.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// This factory class creates value nodes by keyword.
/// </summary>
internal sealed class EditorProviderRegistry {
    /// <summary>
    /// Factory instance.
    /// </summary>
    private static EditorProviderRegistry _instance;

    /// <summary>
    /// The reserved constructors.
    /// </summary>
    private static Dictionary<string, EditorFactoryDelegate> _reservedconstructors;

    /// <summary>
    /// Reserved placeholder constructors.
    /// </summary>
    private static Dictionary<string, EditorFactoryDelegate> _reservedplaceholderConstructors;

    /// <summary>
    /// Runs once, before first use; Dictionary.Add throws on a repeated key, so every resource key
    /// here must be distinct or type initialization fails.
    /// </summary>
    static EditorProviderRegistry() {
        _instance = new EditorProviderRegistry();

        var reservedConstructors = new Dictionary<string, EditorFactoryDelegate>();
        reservedConstructors.Add(ResourceStrings2.GetString(-923309327), (h) => new TextBuffer());
        reservedConstructors.Add(ResourceStrings2.GetString(-923309375), (h) => new ElementNameProvider());
        reservedConstructors.Add(ResourceStrings2.GetString(-923330684), (h) => new NameProvider2());
        reservedConstructors.Add(ResourceStrings2.GetString(-923330605), (h) => new OwnerLink2());
        reservedConstructors.Add(ResourceStrings2.GetString(-923330978), (h) => new RevolvedSurfaceObject());
        reservedConstructors.Add(ResourceStrings2.GetString(-923330590), (h) => new TraceEntity());
        reservedConstructors.Add(ResourceStrings2.GetString(-923330875), (h) => new CadEllipse2());
        // This and one later entry produce null, so CreateByKeyword returns null for those tokens
        // instead of the default node.
        reservedConstructors.Add(ResourceStrings2.GetString(-923309357), (h) => null);
        reservedConstructors.Add(ResourceStrings2.GetString(-923309406), (h) => new DefaultNode2());
        reservedConstructors.Add(ResourceStrings2.GetString(-923330650), (h) => new PositionedItem());
        reservedConstructors.Add(ResourceStrings2.GetString(-923331316), (h) => new MatrixBlock());
        reservedConstructors.Add(ResourceStrings2.GetString(-923330645), (h) => new ModelGraph());
        reservedConstructors.Add(ResourceStrings2.GetString(-923330679), (h) => new DefaultNameProvider2());
        reservedConstructors.Add(ResourceStrings2.GetString(-923309379), (h) => new EntityNameProvider());
        reservedConstructors.Add(ResourceStrings2.GetString(-923330914), (h) => new PlaneSurfaceEntity());
        reservedConstructors.Add(ResourceStrings2.GetString(-923331272), (h) => new CadInsertEntity());
        reservedConstructors.Add(ResourceStrings2.GetString(-923330640), (h) => new EntityGroup2());
        reservedConstructors.Add(ResourceStrings2.GetString(-923331005), (h) => new WeightedPoint());
        // The only plain entry that passes the handler into the constructor it calls.
        reservedConstructors.Add(ResourceStrings2.GetString(-923330941), (h) => new CadEntityLoader(h));
        reservedConstructors.Add(ResourceStrings2.GetString(-923330841), (h) => new DirectedPointEntity());
        reservedConstructors.Add(ResourceStrings2.GetString(-923330895), (h) => null);
        reservedConstructors.Add(ResourceStrings2.GetString(-923309440), (h) => new SurfaceObject());
        reservedConstructors.Add(ResourceStrings2.GetString(-923309413), (h) => new AttributeNameProvider());
        reservedConstructors.Add(ResourceStrings2.GetString(-923331069), (h) => new SweptSurfaceRecord());
        // A null handler or a VersionNumber below 220 gives TransformBlock: 219 gives
        // TransformBlock, 220 gives DirectionFormatter.
        reservedConstructors.Add(ResourceStrings2.GetString(-923336536), (h) => {
            if (h == null || h.VersionNumber < 220) {
                return new TransformBlock();
            }
            return new DirectionFormatter();
        });
        reservedConstructors.Add(ResourceStrings2.GetString(-923309462), (h) => new TypeDescriptionProvider());
        reservedConstructors.Add(ResourceStrings2.GetString(-923331041), (h) => new LinkedItem2());
        reservedConstructors.Add(ResourceStrings2.GetString(-923309499), (h) => new TypeDisplayNameProvider());
        _reservedconstructors = reservedConstructors;

        var reservedPlaceholderConstructors = new Dictionary<string, EditorFactoryDelegate>();
        reservedPlaceholderConstructors.Add(ResourceStrings2.GetString(-923309473), h => new MatrixBlock());
        _reservedplaceholderConstructors = reservedPlaceholderConstructors;
    }

    internal static EditorProviderRegistry GetInstance() {
        return _instance;
    }

    public ValueNode CreateByKeyword(string data, VersionParser handler) {
        // These substring checks run before the token lookup, so these two keywords match anywhere
        // in the line; their table entries only match as the first token.
        if (data.Contains(ResourceStrings2.GetString(-923309327))) {
            return new TextBuffer();
        }

        if (data.Contains(ResourceStrings2.GetString(-923309375))) {
            return new ElementNameProvider();
        }

        // Text before the first space, or the whole string when there is no space.
        string dataSub = data.Split(' ')[0];
        EditorFactoryDelegate func;
        // Unknown tokens fall back to DefaultNameProvider, which differs from the registered
        // DefaultNameProvider2.
        if (!_reservedconstructors.TryGetValue(dataSub, out func)) {
            return new DefaultNameProvider();
        }
        return func(handler);
    }

    public ValueNode CreateByPattern(string data, VersionParser handler, out string entityName) {
        foreach (var entity in _reservedplaceholderConstructors) {
            if (data.Contains(entity.Key)) {
                int startIndex = data.IndexOf(entity.Key, StringComparison.InvariantCulture);
                // The name runs from the start of the key up to, but not including, the first
                // terminator at or after it; without a terminator IndexOf gives -1, the length
                // turns negative and Substring throws.
                entityName = data
                    .Substring(startIndex, data.IndexOf(ResourceStrings2.GetString(-923316977), startIndex, StringComparison.InvariantCulture) - startIndex);
                return entity.Value(handler);
            }
        }

        // The out value must be set on every path, so a miss gives null for both.
        entityName = null;
        return null;
    }

    private delegate ValueNode EditorFactoryDelegate(VersionParser handler);
}
