/*
 * Turns a visited drawing tree into an FBX 7.5 document written through FbxAsciiWriter. Write
 * first runs the visitor callbacks, which keep a current transform and fill and stroke material
 * indices on paired stacks, gather path points into outlines, and, when a ShapeGroup ends, append
 * triangulated fills and box-shaped stroke segments to per-material MeshData buffers.
 * WriteFbxDocument then builds the header, settings, documents, references, definitions, objects
 * and connections sections from those buffers. A single id counter numbers meshes, the document
 * and models. The objectId map, filled while objects are built, links each geometry to its model
 * and each model to the root. One instance serves one Write call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Fbx;

/// <summary>
/// Represents FBX writer.
/// </summary>
internal sealed class FbxExporter2 : VisualNode
{
    /// <summary>
    /// Destination handed to FbxAsciiWriter in WriteFbxDocument. The code here only writes to it
    /// and never positions or closes it.
    /// </summary>
    private readonly Stream stream;
    /// <summary>
    /// Default stroke thickness for AddLineToFbxBuilderAsBlock. The constructor sets it to the
    /// larger image side divided by 1000, so 1920 by 1080 gives 1.92. Remove2 scales it for one
    /// group and restores it before returning.
    /// </summary>
    private float mocksizeforlines;
    /// <summary>
    /// Counter behind GetNewObjectId. The first id handed out is 1000000, and meshes, the document
    /// and models all draw from it, so ids within one document do not repeat.
    /// </summary>
    private long currentId = 999999;
    /// <summary>
    /// Running visitor state: a primary Matrix4 applied to emitted vertices, a secondary model
    /// changed by PushState, and the current fill and stroke material indices, where -1 means none.
    /// </summary>
    private readonly ModelIndexState currentTransform = new ModelIndexState();
    /// <summary>
    /// Saved primary matrices, pushed by PushState and Add5 and popped in reverse by PopState and
    /// Remove5, so these calls must nest correctly.
    /// </summary>
    private readonly Stack<object> saveVectorsMatrix = new Stack<object>();
    /// <summary>
    /// Saved secondary models for PushState and PopState. They are stored as object and cast back
    /// to StoreHandle on pop.
    /// </summary>
    private readonly Stack<object> saveVectorsColor = new Stack<object>();
    /// <summary>
    /// Saved fill material indices, pushed and popped for ShapeGroup nodes.
    /// </summary>
    private readonly Stack<int> saveVectorsMaterial = new Stack<int>();
    /// <summary>
    /// Registry of distinct brushes, keyed from 1 upward by GetMaterialId. The same keys select
    /// entries in textures.
    /// </summary>
    private readonly Dictionary<int, KeyValueEntry> material = new Dictionary<int, KeyValueEntry>();
    /// <summary>
    /// Saved stroke material indices, pushed and popped only for ShapeGroup nodes that have a pen.
    /// </summary>
    private readonly Stack<int> saveVectorsTexture = new Stack<int>();
    /// <summary>
    /// Outline lists of enclosing groups, saved by Add2 and restored by Remove2 so that each nested
    /// group collects its own outlines.
    /// </summary>
    private readonly Stack<List<Vector3D2[]>> saveVectorsPolygons = new Stack<List<Vector3D2[]>>();
    /// <summary>
    /// Outlines gathered for the ShapeGroup being visited. When it is null, finished paths are
    /// dropped by Remove3 and VisitGre.
    /// </summary>
    private List<Vector3D2[]> polygons = new List<Vector3D2[]>();
    /// <summary>
    /// Point buffer of the path being visited. Add3 starts it; SetTarget, SetSource and VisitGre
    /// append to it; Remove3 sets it to null so that stray segments are ignored.
    /// </summary>
    private List<Vector3D2> points = new List<Vector3D2>();
    /// <summary>
    /// Output meshes keyed by the material index that produced them, so fill and stroke geometry
    /// with the same brush share one entry. Each entry becomes one Geometry and one Model in the
    /// output.
    /// </summary>
    private readonly Dictionary<int, MeshData> textures = new Dictionary<int, MeshData>();
    /// <summary>
    /// Connection pairs from child id to parent id, filled by GetObjectsNode: models map to 0 and
    /// geometries map to their model.
    /// </summary>
    private readonly Dictionary<long, long> objectId = new Dictionary<long, long>();

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FbxExporter2" /> class.
    /// </summary>
    /// <param name="outputMmatOrStrm">The output stream.</param>
    /// <param name="imageWithoutSource">Image without source</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="outputMmatOrStrm" /> is null.
    /// or <paramref name="imageWithoutSource" /> is null.
    /// </exception>
    public FbxExporter2(Stream outputMmatOrStrm, Image imageWithoutSource)
    {
        // Both arguments are checked before any field is assigned.
        if (outputMmatOrStrm == null)
        {
            throw new ArgumentNullException(nameof(outputMmatOrStrm));
        }

        if (imageWithoutSource == null)
        {
            throw new ArgumentNullException(nameof(imageWithoutSource));
        }

        this.stream = outputMmatOrStrm;
        // The float divisor makes this a fractional size; for example, a 800 by 600 image gives
        // 0.8.
        this.mocksizeforlines = Math.Max(imageWithoutSource.Width, imageWithoutSource.Height) / 1000.0f;
    }

    #endregion

    /// <summary>
    /// Gets the new object id.
    /// </summary>
    /// <returns>The new object id.</returns>
    private long GetNewObjectId()
    {
        // Pre-increments, so starting from 999999 the ids run 1000000, 1000001, and so on.
        var objectId = this.currentId + 1;
        this.currentId = objectId;
        return objectId;
    }

    /// <summary>
    /// Visits the node and writes the FBX document.
    /// </summary>
    public void Write(NodeBase5 node)
    {
        // Visiting must finish first because it fills textures, which GetDefinitionsNode and
        // GetObjectsNode read. A second Write on the same instance re-adds existing geometry ids
        // to objectId, and Dictionary.Add then throws ArgumentException.
        node.Visit(this);
        WriteFbxDocument();
    }

    /// <summary>
    /// Creates header node.
    /// </summary>
    /// <param name="version">The version.</param>
    /// <returns>Node.</returns>
    private TreeNode7 GetHeaderNode(FbxVersion version)
    {
        var headerExtensionNode = new TreeNode7("FBXHeaderExtension", new ElementCollection2(0));
        headerExtensionNode.children.Add(new TreeNode7("FBXHeaderVersion", new ElementCollection2(new IntStringWriter(1003))));
        // The FbxVersion enum is written as its integer value.
        headerExtensionNode.children.Add(new TreeNode7("FBXVersion", new ElementCollection2(new IntStringWriter((int)version))));
        // The clock is read once so that all timestamp fields come from the same instant.
        var now = TimeSource.Now();
        var timestampNode = new TreeNode7("CreationTimeStamp", new ElementCollection2(0));
        timestampNode.children.Add(new TreeNode7("Version", new ElementCollection2(new IntStringWriter(1000))));
        timestampNode.children.Add(new TreeNode7("Year", new ElementCollection2(new IntStringWriter(now.Year))));
        timestampNode.children.Add(new TreeNode7("Month", new ElementCollection2(new IntStringWriter(now.Month))));
        timestampNode.children.Add(new TreeNode7("Day", new ElementCollection2(new IntStringWriter(now.Day))));
        timestampNode.children.Add(new TreeNode7("Hour", new ElementCollection2(new IntStringWriter(now.Hour))));
        timestampNode.children.Add(new TreeNode7("Minute", new ElementCollection2(new IntStringWriter(now.Minute))));
        timestampNode.children.Add(new TreeNode7("Second", new ElementCollection2(new IntStringWriter(now.Second))));
        timestampNode.children.Add(new TreeNode7("Millisecond", new ElementCollection2(new IntStringWriter(now.Millisecond))));
        headerExtensionNode.children.Add(timestampNode);
        headerExtensionNode.children.Add(new TreeNode7("Creator", new ElementCollection2(new QuotedTokenWriter("ZenviNorFbxWriter"))));
        return headerExtensionNode;
    }

    /// <summary>
    /// Each Add*Property helper appends one P record to a Properties70 node in FBX 7 layout:
    /// property name, type, label, flags string, then the value fields. The helpers differ only in
    /// their fixed type strings and the value writer they use.
    /// </summary>
    private void AddIntegerProperty(TreeNode7 properties, string name, int value)
    {
        var values = new ElementCollection2(5);
        values.Add(new QuotedTokenWriter(name));
        values.Add(new QuotedTokenWriter("int"));
        values.Add(new QuotedTokenWriter(ResourceStrings2.GetString(-923357931)));
        values.Add(new QuotedTokenWriter(string.Empty));
        values.Add(new IntStringWriter(value));
        properties.children.Add(new TreeNode7("P", values));
    }

    /// <summary>
    /// Bool values are passed as int, so callers use 0 and 1.
    /// </summary>
    private void AddBoolProperty(TreeNode7 properties, string name, int value)
    {
        var values = new ElementCollection2(5);
        values.Add(new QuotedTokenWriter(name));
        values.Add(new QuotedTokenWriter("bool"));
        values.Add(new QuotedTokenWriter(string.Empty));
        values.Add(new QuotedTokenWriter(string.Empty));
        values.Add(new IntStringWriter(value));
        properties.children.Add(new TreeNode7("P", values));
    }

    private void AddNumberProperty(TreeNode7 properties, string name, double value)
    {
        var values = new ElementCollection2(5);
        values.Add(new QuotedTokenWriter(name));
        values.Add(new QuotedTokenWriter("double"));
        values.Add(new QuotedTokenWriter("Number"));
        values.Add(new QuotedTokenWriter(string.Empty));
        values.Add(new DoubleValueWriter(value));
        properties.children.Add(new TreeNode7("P", values));
    }

    /// <summary>
    /// Vector and color records carry three DoubleValueWriter values, hence capacity 7 instead of
    /// 5.
    /// </summary>
    private void AddVectorProperty(TreeNode7 properties, string name, double value1, double value2, double value3)
    {
        var values = new ElementCollection2(7);
        values.Add(new QuotedTokenWriter(name));
        values.Add(new QuotedTokenWriter(ResourceStrings2.GetString(-923357445)));
        values.Add(new QuotedTokenWriter(ResourceStrings2.GetString(-923357475)));
        values.Add(new QuotedTokenWriter(string.Empty));
        values.Add(new DoubleValueWriter(value1));
        values.Add(new DoubleValueWriter(value2));
        values.Add(new DoubleValueWriter(value3));
        properties.children.Add(new TreeNode7("P", values));
    }

    private void AddColorProperty(TreeNode7 properties, string name, double value1, double value2, double value3)
    {
        var values = new ElementCollection2(7);
        values.Add(new QuotedTokenWriter(name));
        values.Add(new QuotedTokenWriter(ResourceStrings2.GetString(-923357492)));
        values.Add(new QuotedTokenWriter(ResourceStrings2.GetString(-923395569)));
        values.Add(new QuotedTokenWriter(string.Empty));
        values.Add(new DoubleValueWriter(value1));
        values.Add(new DoubleValueWriter(value2));
        values.Add(new DoubleValueWriter(value3));
        properties.children.Add(new TreeNode7("P", values));
    }

    private void AddEnumProperty(TreeNode7 properties, string name, int value)
    {
        var values = new ElementCollection2(5);
        values.Add(new QuotedTokenWriter(name));
        values.Add(new QuotedTokenWriter("enum"));
        values.Add(new QuotedTokenWriter(string.Empty));
        values.Add(new QuotedTokenWriter(string.Empty));
        values.Add(new IntStringWriter(value));
        properties.children.Add(new TreeNode7("P", values));
    }

    /// <summary>
    /// The value is a long and is written with LongValueWriter rather than as an int.
    /// </summary>
    private void AddTimeProperty(TreeNode7 properties, string name, long value)
    {
        var values = new ElementCollection2(5);
        values.Add(new QuotedTokenWriter(name));
        values.Add(new QuotedTokenWriter("KTime"));
        values.Add(new QuotedTokenWriter("Time"));
        values.Add(new QuotedTokenWriter(string.Empty));
        values.Add(new LongValueWriter(value));
        properties.children.Add(new TreeNode7("P", values));
    }

    private void AddStringProperty(TreeNode7 properties, string name, string value)
    {
        var values = new ElementCollection2(5);
        values.Add(new QuotedTokenWriter(name));
        values.Add(new QuotedTokenWriter("KString"));
        values.Add(new QuotedTokenWriter(string.Empty));
        values.Add(new QuotedTokenWriter(string.Empty));
        values.Add(new QuotedTokenWriter(value));
        properties.children.Add(new TreeNode7("P", values));
    }

    /// <summary>
    /// The AddProperty overloads take every type string from the caller. This one writes no value
    /// field, giving a four-element record.
    /// </summary>
    private void AddProperty(TreeNode7 properties, string name, string type1, string type2, string subtype)
    {
        var values = new ElementCollection2(4);
        values.Add(new QuotedTokenWriter(name));
        values.Add(new QuotedTokenWriter(type1));
        values.Add(new QuotedTokenWriter(type2));
        values.Add(new QuotedTokenWriter(subtype));
        properties.children.Add(new TreeNode7("P", values));
    }

    private void AddProperty(TreeNode7 properties, string name, string type1, string type2, string subtype, int value)
    {
        var values = new ElementCollection2(5);
        values.Add(new QuotedTokenWriter(name));
        values.Add(new QuotedTokenWriter(type1));
        values.Add(new QuotedTokenWriter(type2));
        values.Add(new QuotedTokenWriter(subtype));
        values.Add(new IntStringWriter(value));
        properties.children.Add(new TreeNode7("P", values));
    }

    private void AddProperty(TreeNode7 properties, string name, string type1, string type2, string subtype, double value)
    {
        var values = new ElementCollection2(5);
        values.Add(new QuotedTokenWriter(name));
        values.Add(new QuotedTokenWriter(type1));
        values.Add(new QuotedTokenWriter(type2));
        values.Add(new QuotedTokenWriter(subtype));
        values.Add(new DoubleValueWriter(value));
        properties.children.Add(new TreeNode7("P", values));
    }

    /// <summary>
    /// Three-value form used for the Lcl transform templates in GetDefinitionsNode.
    /// </summary>
    private void AddProperty(TreeNode7 properties, string name, string type1, string type2, string subtype, double value1, double value2, double value3)
    {
        var values = new ElementCollection2(7);
        values.Add(new QuotedTokenWriter(name));
        values.Add(new QuotedTokenWriter(type1));
        values.Add(new QuotedTokenWriter(type2));
        values.Add(new QuotedTokenWriter(subtype));
        values.Add(new DoubleValueWriter(value1));
        values.Add(new DoubleValueWriter(value2));
        values.Add(new DoubleValueWriter(value3));
        properties.children.Add(new TreeNode7("P", values));
    }

    /// <summary>
    /// GlobalSettings with fixed values: UpAxis 1, FrontAxis 2 and CoordAxis 0, each with sign 1,
    /// and unit scale factors of 1.0.
    /// </summary>
    private TreeNode7 GetGlobalSettingsNode()
    {
        var globalSettings = new TreeNode7("GlobalSettings", new ElementCollection2(0));
        globalSettings.children.Add(new TreeNode7("Version", new ElementCollection2(new IntStringWriter(1000))));
        var properties70Node = new TreeNode7("Properties70", new ElementCollection2(0));
        this.AddIntegerProperty(properties70Node, "UpAxis", 1);
        this.AddIntegerProperty(properties70Node, "UpAxisSign", 1);
        this.AddIntegerProperty(properties70Node, "FrontAxis", 2);
        this.AddIntegerProperty(properties70Node, "FrontAxisSign", 1);
        this.AddIntegerProperty(properties70Node, "CoordAxis", 0);
        this.AddIntegerProperty(properties70Node, "CoordAxisSign", 1);
        this.AddIntegerProperty(properties70Node, ResourceStrings2.GetString(-923358050), 1);
        this.AddIntegerProperty(properties70Node, ResourceStrings2.GetString(-923358103), 1);
        this.AddNumberProperty(properties70Node, "UnitScaleFactor", 1.0);
        this.AddNumberProperty(properties70Node, "OriginalUnitScaleFactor", 1.0);
        this.AddColorProperty(properties70Node, "AmbientColor", 0.0, 0.0, 0.0);
        this.AddStringProperty(properties70Node, "DefaultCamera", "Producer Perspective");
        this.AddEnumProperty(properties70Node, "TimeMode", 11);
        this.AddEnumProperty(properties70Node, ResourceStrings2.GetString(-923357440), 2);
        this.AddEnumProperty(properties70Node, ResourceStrings2.GetString(-923357411), 0);
        this.AddTimeProperty(properties70Node, "TimeSpanStart", 0L);
        this.AddTimeProperty(properties70Node, "TimeSpanStop", 46186158000L);
        this.AddNumberProperty(properties70Node, "CustomFrameRate", -1.0);
        this.AddIntegerProperty(properties70Node, "TimeMarker", -1);

        globalSettings.children.Add(properties70Node);

        return globalSettings;
    }

    /// <summary>
    /// Builds a single Document object. Its id is taken from the shared counter at write time,
    /// after every mesh id handed out while visiting, so with two meshes it gets 1000002.
    /// </summary>
    private TreeNode7 GetDocumentsNode()
    {
        var properties = new TreeNode7("Properties70", new ElementCollection2(0));
        this.AddProperty(properties, ResourceStrings2.GetString(-923361073), ResourceStrings2.GetString(-923393908), string.Empty, string.Empty);
        this.AddStringProperty(properties, ResourceStrings2.GetString(-923361060), string.Empty);
        var documentValues = new ElementCollection2(3);
        documentValues.Add(new LongValueWriter(GetNewObjectId()));
        documentValues.Add(new QuotedTokenWriter(string.Empty));
        documentValues.Add(new QuotedTokenWriter(ResourceStrings2.GetString(-923361102)));
        var document = new TreeNode7(ResourceStrings2.GetString(-923364060), documentValues);
        document.children.Add(properties);
        document.children.Add(new TreeNode7(ResourceStrings2.GetString(-923315015), new ElementCollection2(new LongValueWriter(0L))));
        var documents = new TreeNode7(ResourceStrings2.GetString(-923364012), new ElementCollection2(0));
        // Count matches the single Document child added below.
        documents.children.Add(new TreeNode7("Count", new ElementCollection2(new IntStringWriter(1))));
        documents.children.Add(document);
        return documents;
    }

    private TreeNode7 GetReferencesNode()
    {
        // Returns a References section with no children.
        return new TreeNode7(ResourceStrings2.GetString(-923361142), new ElementCollection2(0));
    }

    /// <summary>
    /// Declares how many objects of each type follow, with default property templates. numObjects
    /// is 1 for GlobalSettings plus one Model and one Geometry per mesh, so three meshes give 7.
    /// </summary>
    private TreeNode7 GetDefinitionsNode()
    {
        var numObjects = 0;
        var numNodeAttributes = 0;
        numNodeAttributes = 1;
        numObjects += numNodeAttributes;
        var globalSettingsNode = new TreeNode7("ObjectType", new ElementCollection2(new QuotedTokenWriter("GlobalSettings")));
        globalSettingsNode.children.Add(new TreeNode7("Count", new ElementCollection2(new IntStringWriter(numNodeAttributes))));
        var numModels = textures.Count;
        numObjects += numModels;
        TreeNode7 modelNode = null;
        // Model and Geometry templates are built only when at least one mesh exists, matching the
        // Objects section, which has no children otherwise.
        if (numModels > 0)
        {
            modelNode = new TreeNode7("ObjectType", new ElementCollection2(new QuotedTokenWriter("Model")));
            modelNode.children.Add(new TreeNode7("Count", new ElementCollection2(new IntStringWriter(numModels))));
            var propertyTemplateModel = new TreeNode7("PropertyTemplate", new ElementCollection2(new QuotedTokenWriter("FbxNode")));
            var props70Model = new TreeNode7("Properties70", new ElementCollection2(0));
            this.AddEnumProperty(props70Model, ResourceStrings2.GetString(-923361173), 0);
            this.AddVectorProperty(props70Model, ResourceStrings2.GetString(-923361413), 0.0, 0.0, 0.0);
            this.AddVectorProperty(props70Model, ResourceStrings2.GetString(-923361450), 0.0, 0.0, 0.0);
            this.AddVectorProperty(props70Model, ResourceStrings2.GetString(-923365133), 0.0, 0.0, 0.0);
            this.AddVectorProperty(props70Model, ResourceStrings2.GetString(-923365169), 0.0, 0.0, 0.0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923361201), 0);
            this.AddVectorProperty(props70Model, ResourceStrings2.GetString(-923361241), 0.0, 0.0, 0.0);
            this.AddVectorProperty(props70Model, ResourceStrings2.GetString(-923361230), 0.0, 0.0, 0.0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923361267), 0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360793), 0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360783), 0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360821), 0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360859), 0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360833), 0);
            this.AddEnumProperty(props70Model, ResourceStrings2.GetString(-923363989), 0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360887), 0);
            this.AddNumberProperty(props70Model, ResourceStrings2.GetString(-923360919), 0.0);
            this.AddNumberProperty(props70Model, ResourceStrings2.GetString(-923360960), 0.0);
            this.AddNumberProperty(props70Model, ResourceStrings2.GetString(-923360985), 0.0);
            this.AddNumberProperty(props70Model, ResourceStrings2.GetString(-923360962), 10.0);
            this.AddVectorProperty(props70Model, ResourceStrings2.GetString(-923361502), 0.0, 0.0, 0.0);
            this.AddVectorProperty(props70Model, ResourceStrings2.GetString(-923361535), 0.0, 0.0, 0.0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923361024), 0);
            this.AddVectorProperty(props70Model, ResourceStrings2.GetString(-923360997), 0.0, 0.0, 0.0);
            this.AddVectorProperty(props70Model, ResourceStrings2.GetString(-923360535), 0.0, 0.0, 0.0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360569), 0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360556), 0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360607), 0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360578), 0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360629), 0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360616), 0);
            this.AddEnumProperty(props70Model, ResourceStrings2.GetString(-923360651), 0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360701), 0);
            this.AddVectorProperty(props70Model, ResourceStrings2.GetString(-923360673), 0.0, 0.0, 0.0);
            this.AddVectorProperty(props70Model, ResourceStrings2.GetString(-923360722), 1.0, 1.0, 1.0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360707), 0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360757), 0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360743), 0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360265), 0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360315), 0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360301), 0);
            this.AddVectorProperty(props70Model, ResourceStrings2.GetString(-923365259), 0.0, 0.0, 0.0);
            this.AddVectorProperty(props70Model, ResourceStrings2.GetString(-923365219), 0.0, 0.0, 0.0);
            this.AddVectorProperty(props70Model, ResourceStrings2.GetString(-923365244), 1.0, 1.0, 1.0);
            this.AddNumberProperty(props70Model, ResourceStrings2.GetString(-923360351), 0.0);
            this.AddNumberProperty(props70Model, ResourceStrings2.GetString(-923360323), 0.0);
            this.AddNumberProperty(props70Model, ResourceStrings2.GetString(-923360375), 0.0);
            this.AddNumberProperty(props70Model, ResourceStrings2.GetString(-923360411), 0.0);
            this.AddNumberProperty(props70Model, ResourceStrings2.GetString(-923360399), 0.0);
            this.AddNumberProperty(props70Model, ResourceStrings2.GetString(-923360435), 0.0);
            this.AddNumberProperty(props70Model, ResourceStrings2.GetString(-923360423), 0.0);
            this.AddNumberProperty(props70Model, ResourceStrings2.GetString(-923360462), 0.0);
            this.AddNumberProperty(props70Model, ResourceStrings2.GetString(-923360501), 0.0);
            this.AddNumberProperty(props70Model, ResourceStrings2.GetString(-923360028), 0.0);
            this.AddNumberProperty(props70Model, ResourceStrings2.GetString(-923360003), 0.0);
            this.AddNumberProperty(props70Model, ResourceStrings2.GetString(-923360042), 0.0);
            this.AddNumberProperty(props70Model, ResourceStrings2.GetString(-923360081), 0.0);
            this.AddNumberProperty(props70Model, ResourceStrings2.GetString(-923360070), 0.0);
            this.AddNumberProperty(props70Model, ResourceStrings2.GetString(-923360107), 0.0);
            this.AddProperty(props70Model, ResourceStrings2.GetString(-923360160), ResourceStrings2.GetString(-923393908), string.Empty, string.Empty);
            this.AddProperty(props70Model, ResourceStrings2.GetString(-923360133), ResourceStrings2.GetString(-923393908), string.Empty, string.Empty);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360172), 1);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360167), 1);
            this.AddIntegerProperty(props70Model, "DefaultAttributeIndex", -1);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923360229), 0);
            this.AddBoolProperty(props70Model, ResourceStrings2.GetString(-923359762), 0);
            // The three local transform defaults: translation and rotation are zero, and scaling
            // is one.
            this.AddProperty(props70Model, "Lcl Translation", "Lcl Translation", string.Empty, ResourceStrings2.GetString(-923306869), 0.0, 0.0, 0.0);
            this.AddProperty(props70Model, "Lcl Rotation", "Lcl Rotation", string.Empty, ResourceStrings2.GetString(-923306869), 0.0, 0.0, 0.0);
            this.AddProperty(props70Model, "Lcl Scaling", "Lcl Scaling", string.Empty, ResourceStrings2.GetString(-923306869), 1.0, 1.0, 1.0);
            this.AddProperty(props70Model, ResourceStrings2.GetString(-923359759), ResourceStrings2.GetString(-923359759), string.Empty, ResourceStrings2.GetString(-923306869), 1);
            this.AddProperty(props70Model, ResourceStrings2.GetString(-923359808), ResourceStrings2.GetString(-923359808), string.Empty, string.Empty, 1);
            propertyTemplateModel.children.Add(props70Model);
            modelNode.children.Add(propertyTemplateModel);
        }

        TreeNode7 geometryNode = null;
        var numGeometries = textures.Count;
        numObjects += numGeometries;
        if (numGeometries > 0)
        {
            geometryNode = new TreeNode7("ObjectType", new ElementCollection2(new QuotedTokenWriter("Geometry")));
            geometryNode.children.Add(new TreeNode7("Count", new ElementCollection2(new IntStringWriter(numGeometries))));
            var propertyTemplateGeometry = new TreeNode7("PropertyTemplate", new ElementCollection2(new QuotedTokenWriter("FbxMesh")));
            var props70GeometryNode = new TreeNode7("Properties70", new ElementCollection2(0));
            this.AddColorProperty(props70GeometryNode, ResourceStrings2.GetString(-923395569), 0.0, 0.0, 0.0);
            this.AddVectorProperty(props70GeometryNode, ResourceStrings2.GetString(-923359837), 0.0, 0.0, 0.0);
            this.AddVectorProperty(props70GeometryNode, ResourceStrings2.GetString(-923359819), 0.0, 0.0, 0.0);
            this.AddBoolProperty(props70GeometryNode, "Primary Visibility", 1);
            this.AddBoolProperty(props70GeometryNode, "Casts Shadows", 1);
            this.AddBoolProperty(props70GeometryNode, "Receive Shadows", 1);
            propertyTemplateGeometry.children.Add(props70GeometryNode);
            geometryNode.children.Add(propertyTemplateGeometry);
        }

        // Children go in the order Version, Count, then the object types. Model and Geometry are
        // added only if they were built above.
        var definitions = new TreeNode7(ResourceStrings2.GetString(-923361371), new ElementCollection2(0));
        definitions.children.Add(new TreeNode7("Version", new ElementCollection2(new IntStringWriter(100))));
        definitions.children.Add(new TreeNode7("Count", new ElementCollection2(new IntStringWriter(numObjects))));
        definitions.children.Add(globalSettingsNode);
        if (modelNode != null)
        {
            definitions.children.Add(modelNode);
        }

        if (geometryNode != null)
        {
            definitions.children.Add(geometryNode);
        }

        return definitions;
    }

    /// <summary>
    /// Builds one Geometry object from a MeshData. Its id is the MeshId assigned when the mesh was
    /// created, and meshName, formatted from that id, is reused by GetModelNode so that the model
    /// and geometry names match.
    /// </summary>
    private TreeNode7 GetGeometryNode(MeshData mesh, out string meshName)
    {
        meshName = string.Format(ResourceStrings2.GetString(-923359932), mesh.MeshId);
        var layerElementMaterial = new TreeNode7("LayerElementMaterial", new ElementCollection2(new IntStringWriter(0)));
        layerElementMaterial.children.Add(new TreeNode7("Version", new ElementCollection2(new IntStringWriter(101))));
        layerElementMaterial.children.Add(new TreeNode7("Name", new ElementCollection2(new QuotedTokenWriter(string.Empty))));
        layerElementMaterial.children.Add(new TreeNode7("MappingInformationType", new ElementCollection2(new QuotedTokenWriter("AllSame"))));
        layerElementMaterial.children.Add(new TreeNode7("ReferenceInformationType", new ElementCollection2(new QuotedTokenWriter("IndexToDirect"))));
        // new int[1] holds a single 0, and with AllSame mapping every polygon of the mesh refers
        // to material slot 0.
        layerElementMaterial.children.Add(new TreeNode7("Materials", new ElementCollection2(new IntArraySerializer(new int[1]))));
        var layerElement = new TreeNode7("LayerElement", new ElementCollection2(0));
        // The layer names the LayerElementMaterial node through its Name, tying the layer to the
        // element defined just above.
        layerElement.children.Add(new TreeNode7("Type", new ElementCollection2(new QuotedTokenWriter(layerElementMaterial.Name))));
        layerElement.children.Add(new TreeNode7("TypedIndex", new ElementCollection2(new IntStringWriter(0))));
        var layer = new TreeNode7("Layer", new ElementCollection2(new IntStringWriter(0)));
        layer.children.Add(new TreeNode7("Version", new ElementCollection2(new IntStringWriter(100))));
        layer.children.Add(layerElement);
        var geometryValues = new ElementCollection2(3);
        geometryValues.Add(new LongValueWriter(mesh.MeshId));
        geometryValues.Add(new QuotedTokenWriter(string.Format("Geometry::{0}", meshName)));
        geometryValues.Add(new QuotedTokenWriter("Mesh"));
        var geometryChild = new TreeNode7("Geometry", geometryValues);
        // Vertices are flat X, Y, Z floats. PolygonVertexIndex marks each polygon's last index
        // with its bitwise complement, as built by EncodeFbxLineIndex.
        geometryChild.children.Add(new TreeNode7("Vertices", new ElementCollection2(new FloatArrayWriter(mesh.vertices.ToArray()))));
        geometryChild.children.Add(new TreeNode7("PolygonVertexIndex", new ElementCollection2(new IntArraySerializer(mesh.indices.ToArray()))));
        geometryChild.children.Add(new TreeNode7("GeometryVersion", new ElementCollection2(new IntStringWriter(124))));
        geometryChild.children.Add(layerElementMaterial);
        geometryChild.children.Add(layer);
        return geometryChild;
    }

    /// <summary>
    /// Creates the Model that carries a geometry. Its new id is returned through modelId so that
    /// GetObjectsNode can connect the geometry to it.
    /// </summary>
    private TreeNode7 GetModelNode(string meshName, out long modelId)
    {
        var properiesModelDefinition = new TreeNode7("Properties70", new ElementCollection2(0));
        this.AddEnumProperty(properiesModelDefinition, ResourceStrings2.GetString(-923360651), 1);
        this.AddBoolProperty(properiesModelDefinition, ResourceStrings2.GetString(-923361024), 1);
        this.AddIntegerProperty(properiesModelDefinition, "DefaultAttributeIndex", 0);
        modelId = GetNewObjectId();
        var modelValues = new ElementCollection2(3);
        modelValues.Add(new LongValueWriter(modelId));
        modelValues.Add(new QuotedTokenWriter(string.Format("Model::{0}", meshName)));
        modelValues.Add(new QuotedTokenWriter("Mesh"));
        var modelDefinition = new TreeNode7("Model", modelValues);
        modelDefinition.children.Add(new TreeNode7("Version", new ElementCollection2(new IntStringWriter(232))));
        modelDefinition.children.Add(properiesModelDefinition);
        modelDefinition.children.Add(new TreeNode7("Culling", new ElementCollection2(new QuotedTokenWriter("CullingOff"))));
        return modelDefinition;
    }

    /// <summary>
    /// For each mesh, a Geometry node and then a Model node are emitted, and two connections are
    /// recorded: the model to the root (0) and the geometry to its model. Dictionary.Add throws if
    /// an id is already present.
    /// </summary>
    private TreeNode7 GetObjectsNode()
    {
        var objectsNode = new TreeNode7("Objects", new ElementCollection2(0));
        foreach (KeyValuePair<int, MeshData> texture in textures)
        {
            long geometryId = texture.Value.MeshId;
            string meshName;
            objectsNode.children.Add(GetGeometryNode(texture.Value, out meshName));
            long modelId;
            objectsNode.children.Add(GetModelNode(meshName, out modelId));
            this.objectId.Add(modelId, 0L);
            this.objectId.Add(geometryId, modelId);
        }

        return objectsNode;
    }

    private TreeNode7 GetConnections()
    {
        var connections = new TreeNode7("Connections", new ElementCollection2(0));
        // Each objectId entry becomes one OO connection, written as child id, then parent id.
        foreach (KeyValuePair<long, long> connection in objectId)
        {
            var connectionValues = new ElementCollection2(3);
            connectionValues.Add(new QuotedTokenWriter("OO"));
            connectionValues.Add(new LongValueWriter(connection.Key));
            connectionValues.Add(new LongValueWriter(connection.Value));
            connections.children.Add(new TreeNode7("Connection", connectionValues));
        }

        return connections;
    }

    private void WriteFbxDocument()
    {
        // The same version value goes into the header and into FbxAsciiWriter.
        var version = FbxVersion.v7_5;
        // The list initializer evaluates its elements in order, which matters here: GetObjectsNode
        // must run before GetConnections because it fills objectId.
        var nodes = new List<TreeNode7>
        {
            GetHeaderNode(version),
            GetGlobalSettingsNode(),
            GetDocumentsNode(),
            GetReferencesNode(),
            GetDefinitionsNode(),
            GetObjectsNode(),
            GetConnections()
        };
        new FbxAsciiWriter(this.stream, version).WriteNodes(nodes);
    }

    #region Methods

    /// <inheritdoc/>
    public override void Add5(ToleranceValue a)
    {
        // Sets elements [1,1] and [2,2] of a new Matrix4 to -1 and right-multiplies the current
        // primary model by it. The previous model is pushed first so that Remove5 can restore it,
        // so Add5 and Remove5 must come in pairs.
        var swap3 = new Matrix4();
        swap3.GetElements()[1, 1] = -1.0;
        swap3.GetElements()[2, 2] = -1.0;
        this.saveVectorsMatrix.Push(this.currentTransform.GetPrimaryModel().Clone());
        ModelIndexState state = this.currentTransform;
        state.SetPrimaryModel(state.GetPrimaryModel() * swap3);
    }

    /// <inheritdoc/>
    public override void Remove5(ToleranceValue a)
    {
        // Pops from the stack that PushState also uses, so this must nest correctly with the group
        // callbacks.
        this.currentTransform.SetPrimaryModel((Matrix4)this.saveVectorsMatrix.Pop());
    }

    /// <inheritdoc/>
    public override void Add4(VisitableNode2 a)
    {
        this.PushState(a);
    }

    /// <inheritdoc/>
    public override void Remove4(VisitableNode2 a)
    {
        this.PopState(a);
    }

    /// <inheritdoc/>
    public override void Add2(ShapeGroup br)
    {
        // State is pushed before the outline list is swapped, so Remove2 works with this group's
        // transform and material indices.
        this.PushState(br);
        // The parent's outline list is saved only when one exists.
        if (this.polygons != null)
            this.saveVectorsPolygons.Push(this.polygons);

        this.polygons = new List<Vector3D2[]>();
    }

    /// <summary>
    /// Returns the mesh for a material index, creating it with a fresh object id on first use.
    /// MeshData is a struct, but its lists are references, so data added through the returned copy
    /// lands in the stored entry.
    /// </summary>
    private MeshData GetMesh(int outId)
    {
        MeshData mesh;
        if (this.textures.TryGetValue(outId, out mesh))
            return mesh;

        mesh = new MeshData(GetNewObjectId(), new List<float>(), new List<int>());
        this.textures.Add(outId, mesh);
        return mesh;
    }

    /// <inheritdoc/>
    public override void Remove2(ShapeGroup a)
    {
        // An empty group adds no geometry, but the outline list is still restored and the state
        // popped below.
        if (this.polygons.Count > 0)
        {
            // identity stays true when there is no primary model, or when all 16 elements match a
            // newly constructed Matrix4 within double.Epsilon. In that case points are copied
            // without transformation.
            bool identity = true;
            var empty = new Matrix4();
            if (this.currentTransform.GetPrimaryModel() != null)
            {
                for (var i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        if (Math.Abs(empty.GetElements()[i, j] - this.currentTransform.GetPrimaryModel().GetElements()[i, j]) > double.Epsilon)
                        {
                            identity = false;
                            break;
                        }
                    }

                    if (!identity)
                    {
                        break;
                    }
                }
            }

            // Thickness is scaled for this group only and restored at the end. With [0,0] equal to
            // 2 and [1,1] equal to -3, a size of 1.92 becomes 5.76.
            var oldsize = this.mocksizeforlines;

            if (!identity)
            {
                this.mocksizeforlines = this.mocksizeforlines * Math.Max(Math.Abs((float)this.currentTransform.GetPrimaryModel().GetElements()[0, 0]), Math.Abs((float)this.currentTransform.GetPrimaryModel().GetElements()[1, 1]));
            }

            // Fill geometry is written only when a fill material index is set.
            if (this.currentTransform.GetFirstIndex() != -1)
            {
                var geometry = this.GetMesh(this.currentTransform.GetFirstIndex());
                List<Vector3D2> n0size;
                // A single three-point outline is used as it is. Anything else goes through
                // PolygonTriangulator, and on failure the list is emptied so that no fill is
                // written for this group.
                if (this.polygons.Count == 1 && this.polygons[0].Length == 3)
                {
                    n0size = new List<Vector3D2>(this.polygons[0]);
                }
                else
                {
                    string error;
                    if (!PolygonTriangulator.TryTriangulate<Vector3D2>(this.polygons, (RoundedPoint2D point) => point.ToValue(), out n0size, out error))
                    {
                        n0size = new List<Vector3D2>();
                    }
                }

                // Points are read in consecutive triples; i = 2, 1, 0 picks n-2, n-1 and n in
                // order. Seven points give triangles at 0..2 and 3..5, and the seventh point is
                // not used.
                for (int n = 2; n < n0size.Count; n += 3)
                {
                    var polyToWrite = new List<Vector3D2>();
                    for (int i = 2; i >= 0; i--)
                    {
                        if (!identity)
                        {
                            var vector = this.currentTransform.GetPrimaryModel().Transform(new double[] { n0size[n - i].GetX(), n0size[n - i].GetY(), n0size[n - i].GetZ(), 1 });

                            var point = new Vector3D2(vector[0], vector[1], vector[2]);
                            polyToWrite.Add(point);
                        }
                        else
                        {
                            polyToWrite.Add(n0size[n - i]);
                        }
                    }

                    // Each triangle gets three new vertices and a complemented closing index.
                    this.AddLineToFbxBuilder(geometry.vertices, geometry.indices, polyToWrite);
                }
            }

            // Stroke: every consecutive pair of points in each outline becomes a separate box, so
            // a four-point line adds three boxes, 24 vertices and 108 indices.
            if (this.currentTransform.GetSecondIndex() != -1)
            {
                var geometryByColor = this.GetMesh(this.currentTransform.GetSecondIndex());
                foreach (var line in this.polygons)
                {
                    for (int i = 1; i < line.Length; i++)
                    {
                        if (!identity)
                        {
                            var vectorStart = this.currentTransform.GetPrimaryModel().Transform(new double[] { line[i - 1].GetX(), line[i - 1].GetY(), line[i - 1].GetZ(), 1 });
                            var pointStart = new Vector3D2(vectorStart[0], vectorStart[1], vectorStart[2]);
                            var vectorEnd = this.currentTransform.GetPrimaryModel().Transform(new double[] { line[i].GetX(), line[i].GetY(), line[i].GetZ(), 1 });
                            var pointEnd = new Vector3D2(vectorEnd[0], vectorEnd[1], vectorEnd[2]);
                            this.AddLineToFbxBuilderAsBlock(geometryByColor.vertices, geometryByColor.indices, pointStart, pointEnd, this.GetPen(a));
                        }
                        else
                        {
                            this.AddLineToFbxBuilderAsBlock(geometryByColor.vertices, geometryByColor.indices, line[i - 1], line[i], this.GetPen(a));
                        }
                    }
                }
            }

            this.mocksizeforlines = oldsize;
        }

        // Restores the enclosing group's list. At the outermost level, polygons becomes null until
        // the next Add2.
        if (this.saveVectorsPolygons.Count > 0)
        {
            this.polygons = this.saveVectorsPolygons.Pop();
        }
        else
        {
            this.polygons = null;
        }

        // PopState runs last, after the geometry above has used this group's indices and
        // transform.
        this.PopState(a);
    }

    /// <summary>
    /// Bitwise complement, equal to -(lineIndex + 1): 5 becomes -6 and 0 becomes -1. FBX
    /// PolygonVertexIndex uses this to mark the last vertex of a polygon, and complementing again
    /// recovers the index.
    /// </summary>
    private static int EncodeFbxLineIndex(int lineIndex)
    {
        var negateLineIndex = ~lineIndex;
        return negateLineIndex;
    }

    /// <summary>
    /// Appends every point as a new vertex, with no sharing between polygons, then complements the
    /// last index to close the polygon. A triangle added to an empty builder yields indices 0, 1,
    /// -3.
    /// </summary>
    private void AddLineToFbxBuilder(List<float> vertexBuilder, List<int> indexBuilder, List<Vector3D2> line)
    {
        foreach (var pt in line)
        {
            // Starting index(index of first point in the vertexBuilder list)
            // divided by 3 since we have 3 cell for each point(X, Y, Z).
            indexBuilder.Add(vertexBuilder.Count / 3);
            vertexBuilder.Add((float)pt.GetX());
            vertexBuilder.Add((float)pt.GetY());
            vertexBuilder.Add((float)pt.GetZ());
        }

        // Without this guard, an empty line would complement the last index of an earlier polygon
        // a second time.
        if (line.Count > 0)
        {
            indexBuilder[indexBuilder.Count - 1] = EncodeFbxLineIndex(indexBuilder[indexBuilder.Count - 1]);
        }
    }

    /// <summary>
    /// Turns one segment into a closed box of 8 vertices and 12 triangles. Vertices startIndex, +1,
    /// +4 and +5 surround p0, and +2, +3, +6 and +7 surround p1 at the same offsets.
    /// </summary>
    private void AddLineToFbxBuilderAsBlock(List<float> vertexBuilder, List<int> indexBuilder, Vector3D2 p0, Vector3D2 p1, PenSettings color)
    {
        float xto = (float)(p1.GetX() - p0.GetX());
        float yto = (float)(p1.GetY() - p0.GetY());
        float zto = (float)(p1.GetZ() - p0.GetZ());
        // Zero-length segments are skipped, which also keeps lenP, used as a divisor below, from
        // being 0.
        if (Math.Abs(xto) < float.Epsilon)
        {
            if (Math.Abs(yto) < float.Epsilon && Math.Abs(zto) < float.Epsilon)
            {
                return;
            }
        }

        // Thickness is the pen width scaled by the primary model's [0,0] element, but never below
        // mocksizeforlines. The default is also used when there is no pen or its width is 0.
        float xsize = mocksizeforlines;
        if (color != null)
        {
            if (color.GetWidth() > 0f)
            {
                xsize = color.GetWidth() * (float)this.currentTransform.GetPrimaryModel().GetElements()[0, 0];
                xsize = Math.Max(xsize, mocksizeforlines);
            }
        }

        // Multiplying by √2 makes the offsets the diagonal of a square cross-section: a size of 2
        // becomes about 2.83, and each corner then sits about 1.41 from the segment.
        xsize = (float)(xsize * Math.Sqrt(2));

        float lenP = (float)Math.Sqrt(xto * xto + yto * yto + zto * zto);

        // rP is the thickness times the share of the direction lying in the XY plane; it becomes
        // the Z offset of two of the corners.
        float rP = (float)(xsize * Math.Sqrt((xto * xto + yto * yto) / (lenP * lenP)));

        // For a segment along Z, xto and yto are 0, the branch below is skipped, rP is 0 and all
        // four offsets equal the thickness, giving a square in the XY plane.
        float xp = xsize;
        float dx = xp;
        float dy = xp;
        float tx = xp;

        // For a segment along X of length 10 and thickness 2.83, rP is 2.83, xp, dx and dy are 0,
        // and tx is 2.83, so the corners lie 1.41 to either side of p0 in Y and in Z.
        if (Math.Abs(xto) > float.Epsilon
             || Math.Abs(yto) > float.Epsilon)
        {
            xp = (float)(xto * Math.Sqrt(Math.Abs(xsize * xsize - rP * rP) / (xto * xto + yto * yto)));
            dx = (float)(yto * Math.Sqrt(Math.Abs(xsize * xsize - rP * rP) / (xto * xto + yto * yto)));
            dy = (float)(yto * Math.Sqrt((xsize * xsize) / (xto * xto + yto * yto)));
            tx = (float)(xto * Math.Sqrt((xsize * xsize) / (xto * xto + yto * yto)));
        }

        // Indices count whole vertices, so the float count is divided by 3. Eight vertices are
        // added, occupying startIndex through startIndex + 7.
        int startIndex = vertexBuilder.Count / 3;
        int idx1 = startIndex + 1;
        int idx2 = startIndex + 2;
        int idx3 = startIndex + 3;
        int idx4 = startIndex + 4;
        int idx5 = startIndex + 5;
        int idx6 = startIndex + 6;
        int idx7 = startIndex + 7;
        vertexBuilder.Add((float)p0.GetX() + dy / 2f);
        vertexBuilder.Add((float)p0.GetY() - tx / 2f);
        vertexBuilder.Add((float)p0.GetZ());
        vertexBuilder.Add((float)p0.GetX() + xp / 2f);
        vertexBuilder.Add((float)p0.GetY() + dx / 2f);
        vertexBuilder.Add((float)p0.GetZ() + rP / 2f);
        vertexBuilder.Add((float)p1.GetX() + dy / 2f);
        vertexBuilder.Add((float)p1.GetY() - tx / 2f);
        vertexBuilder.Add((float)p1.GetZ());
        vertexBuilder.Add((float)p1.GetX() + xp / 2f);
        vertexBuilder.Add((float)p1.GetY() + dx / 2f);
        vertexBuilder.Add((float)p1.GetZ() + rP / 2f);
        vertexBuilder.Add((float)p0.GetX() - xp / 2f);
        vertexBuilder.Add((float)p0.GetY() - dx / 2f);
        vertexBuilder.Add((float)p0.GetZ() - rP / 2f);
        vertexBuilder.Add((float)p0.GetX() - dy / 2f);
        vertexBuilder.Add((float)p0.GetY() + tx / 2f);
        vertexBuilder.Add((float)p0.GetZ());
        vertexBuilder.Add((float)p1.GetX() - xp / 2f);
        vertexBuilder.Add((float)p1.GetY() - dx / 2f);
        vertexBuilder.Add((float)p1.GetZ() - rP / 2f);
        vertexBuilder.Add((float)p1.GetX() - dy / 2f);
        vertexBuilder.Add((float)p1.GetY() + tx / 2f);
        vertexBuilder.Add((float)p1.GetZ());
        // Twelve triangles, each closed by a complemented third index. They form two per face: the
        // four faces along the segment, then the end at p0 (4, 0, 1, 5) and the end at p1 (6, 2,
        // 3, 7).
        indexBuilder.Add(startIndex);
        indexBuilder.Add(idx1);
        indexBuilder.Add(EncodeFbxLineIndex(idx3));
        indexBuilder.Add(startIndex);
        indexBuilder.Add(idx3);
        indexBuilder.Add(EncodeFbxLineIndex(idx2));
        indexBuilder.Add(idx4);
        indexBuilder.Add(idx5);
        indexBuilder.Add(EncodeFbxLineIndex(idx7));
        indexBuilder.Add(idx4);
        indexBuilder.Add(idx7);
        indexBuilder.Add(EncodeFbxLineIndex(idx6));
        indexBuilder.Add(idx4);
        indexBuilder.Add(startIndex);
        indexBuilder.Add(EncodeFbxLineIndex(idx2));
        indexBuilder.Add(idx4);
        indexBuilder.Add(idx2);
        indexBuilder.Add(EncodeFbxLineIndex(idx6));
        indexBuilder.Add(idx5);
        indexBuilder.Add(idx1);
        indexBuilder.Add(EncodeFbxLineIndex(idx3));
        indexBuilder.Add(idx5);
        indexBuilder.Add(idx3);
        indexBuilder.Add(EncodeFbxLineIndex(idx7));
        indexBuilder.Add(idx4);
        indexBuilder.Add(startIndex);
        indexBuilder.Add(EncodeFbxLineIndex(idx1));
        indexBuilder.Add(idx4);
        indexBuilder.Add(idx1);
        indexBuilder.Add(EncodeFbxLineIndex(idx5));
        indexBuilder.Add(idx6);
        indexBuilder.Add(idx2);
        indexBuilder.Add(EncodeFbxLineIndex(idx3));
        indexBuilder.Add(idx6);
        indexBuilder.Add(idx3);
        indexBuilder.Add(EncodeFbxLineIndex(idx7));
    }

    /// <summary>
    /// Saves and updates up to four pieces of state, each under its own test. PopState repeats the
    /// same tests, so a node must answer them the same way on entry and exit or the stacks fall out
    /// of step.
    /// </summary>
    private void PushState(IHistoryEntry a)
    {
        if (NodeTests.HasUnfinishedChild(a))
        {
            this.saveVectorsMatrix.Push(this.currentTransform.GetPrimaryModel().Clone());
            // The node's own transform is multiplied on the right of the accumulated matrix.
            this.currentTransform.SetPrimaryModel(this.currentTransform.GetPrimaryModel() * TransformMatrixExtensions.ToTransformMatrix(a.GetCurrent()));
        }

        if (NodeTests.HasNonZeroCount(a))
        {
            this.saveVectorsColor.Push(this.currentTransform.GetSecondaryModel().Clone());
            // The node's content is visited with a GridSnapVisitor, and its result is added to the
            // secondary model.
            var snapVisitor = new GridSnapVisitor();
            a.GetContent().Visit(snapVisitor);
            this.currentTransform.GetSecondaryModel().Add(snapVisitor.GetResult());
        }

        // GetMaterialIndex gives -1 when the group has no registrable paint, which turns off fill
        // output for that group.
        if (this.HasMaterial(a))
        {
            this.saveVectorsMaterial.Push(this.currentTransform.GetFirstIndex());
            this.currentTransform.SetFirstIndex(this.GetMaterialIndex(a));
        }

        // The stroke index comes from the pen's path brush through the same registry, so a fill
        // and a stroke with the same brush share a mesh.
        if (this.HasPen(a))
        {
            this.saveVectorsTexture.Push(this.currentTransform.GetSecondIndex());
            this.currentTransform.SetSecondIndex(this.GetPenIndex(a));
        }
    }

    /// <inheritdoc/>
    public override void Add3(PathGeometry3 a)
    {
        // Starts a new point buffer, discarding any points left from an unfinished path.
        this.points = new List<Vector3D2>();
    }

    /// <inheritdoc/>
    public override void Remove3(PathGeometry3 a)
    {
        // A path end with no active buffer is ignored.
        if (this.points == null)
            return;

        if (this.points.Count > 0 && this.polygons != null)
        {
            // A closed path gets its first point appended when the ends differ, so stroke output
            // includes the closing segment. A path whose last point already equals its first is
            // left as it is.
            if (a.IsClosed() && !this.points[0].Equals(this.points[this.points.Count - 1]))
            {
                this.points.Add(this.points[0]);
            }

            this.polygons.Add(this.points.ToArray());
        }

        // Clearing the buffer makes later point callbacks no-ops until Add3 starts a new path.
        this.points = null;
    }

    /// <inheritdoc/>
    public override void SetTarget(PointSequence3 pt)
    {
        // Each point is cloned with PointExtensions2.Clone before being added to the path.
        if (this.points != null && pt.GetPoints().Count > 0)
        {
            var pts = new Vector3D2[pt.GetPoints().Count];
            for (int i = 0; i < pt.GetPoints().Count; i++)
            {
                pts[i] = PointExtensions2.Clone(pt.GetPoints()[i]);
            }

            this.points.AddRange(pts);
        }
    }

    /// <inheritdoc/>
    public override void SetSource(BezierSegment a)
    {
        // Segments outside a path are ignored.
        if (a == null || this.points == null)
            return;

        CubicCurve curve = a.GetCurve();
        Vector3D2 start = curve.GetStartPoint();
        curve = a.GetCurve();
        Vector3D2 startHandle = curve.GetStartHandle();
        curve = a.GetCurve();
        Vector3D2 endHandle = curve.GetEndHandle();
        curve = a.GetCurve();
        Vector3D2 end = curve.GetEndPoint();
        // The cubic is flattened to 8 points, its endpoints included. GetBezierPoints keeps only X
        // and Y.
        Vector3D2[] data = this.GetBezierPoints(8, start, startHandle, endHandle, end);
        this.points.AddRange(data);
    }

    /// <inheritdoc/>
    public override void VisitText(TextShape txt)
    {
        // The text is turned into outline groups, each glyph is shifted by the negative of its own
        // Y offset, and the result is visited through this same visitor, so glyphs take the Add2
        // and Remove2 path.
        ShapeGroup outline = ShapeGroup.FromText(txt.GetText(), txt.GetFont(), txt.GetLocation(), txt.GetBounds(), 1f);
        var textGroup = new ShapeGroup();
        for (int i = 0; i < outline.ChildCount() - 1; i++)
        {
            if (outline[i] is ShapeGroup glyph)
            {
                glyph.GetCurrent().Translate(0d, -glyph.GetCurrent().GetOffsetY(), MatrixOrder.Append);
                textGroup.AddChild(glyph);
            }
        }

        // The group transform is reset and then rebuilt: the text's own matrix (or the unit matrix
        // when it has none) with the position applied through ApplyOffset is appended, and a
        // translation by the position is prepended.
        textGroup.SetCurrent(new Transform2(1d, 0d, 0d, 1d, 0d, 0d));
        var transform = new Transform2(1d, 0d, 0d, 1d, 0d, 0d);
        if (txt.GetCurrent() != null)
        {
            transform = new Transform2(txt.GetCurrent().GetM11(), txt.GetCurrent().GetM12(), txt.GetCurrent().GetM21(), txt.GetCurrent().GetM22(), txt.GetCurrent().GetOffsetX(), txt.GetCurrent().GetOffsetY());
        }

        transform.ApplyOffset(txt.GetPosition());
        textGroup.GetCurrent().Multiply(transform, MatrixOrder.Append);
        textGroup.GetCurrent().Translate(txt.GetPosition().GetX(), txt.GetPosition().GetY(), MatrixOrder.Prepend);
        textGroup.Visit(this);
    }

    /// <inheritdoc/>
    public override void VisitGre(Polyline2 a)
    {
        // Needs both an active group and an active path. Every point's Z is negated, and the whole
        // buffer, including points gathered earlier in the same path, becomes one outline; the
        // buffer then starts empty.
        if (this.polygons != null && this.points != null && a.GetPoints().Count > 0)
        {
            var pts = new Vector3D2[a.GetPoints().Count];
            for (int i = 0; i < a.GetPoints().Count; i++)
            {
                pts[i] = PointExtensions2.Clone(a.GetPoints()[i]);
                pts[i].SetZ(-pts[i].GetZ());
            }

            this.points.AddRange(pts);
            this.polygons.Add(this.points.ToArray());
            this.points = new List<Vector3D2>();
        }
    }

    /// <summary>
    /// Cubic Bernstein form: p0·(1-t)³ + 3p1·(1-t)²t + 3p2·(1-t)t² + p3·t³. At t = 0.5 with values
    /// 0, 0, 1, 1, it gives 0.375 + 0.125 = 0.5.
    /// </summary>
    private double GetBezierValue(double t, double p0, double p1, double p2, double p3)
    {
        double u = 1d - t;
        double t2 = t * t;
        double u2 = u * u;
        double u3 = u2 * u;
        double t3 = t2 * t;
        return p0 * u3 + p1 * (3d * u2 * t) + p2 * (3d * u * t2) + p3 * t3;
    }

    /// <summary>
    /// Samples count points at t = i / (count - 1), copying the ends from start and end. With count
    /// 8, the inner points use t = 1/7 through 6/7.
    /// </summary>
    private Vector3D2[] GetBezierPoints(byte count, Vector3D2 start, Vector3D2 startHandle, Vector3D2 endHandle, Vector3D2 end)
    {
        var result = new Vector3D2[count];
        result[0] = new Vector3D2(start.GetX(), start.GetY());
        result[result.Length - 1] = new Vector3D2(end.GetX(), end.GetY());
        int i = 1;
        while (i < count - 1)
        {
            double t = i / (count - 1d);
            result[i] = new Vector3D2(
                GetBezierValue(t, start.GetX(), startHandle.GetX(), endHandle.GetX(), end.GetX()),
                GetBezierValue(t, start.GetY(), startHandle.GetY(), endHandle.GetY(), end.GetY()));
            i++;
        }

        return result;
    }

    /// <summary>
    /// Restores state in a different order from PushState. This works because each item has its own
    /// stack, but the tests must still match the pushes.
    /// </summary>
    private void PopState(IHistoryEntry a)
    {
        if (NodeTests.HasNonZeroCount(a))
        {
            this.currentTransform.SetSecondaryModel((StoreHandle)this.saveVectorsColor.Pop());
        }

        if (NodeTests.HasUnfinishedChild(a))
        {
            this.currentTransform.SetPrimaryModel((Matrix4)this.saveVectorsMatrix.Pop());
        }

        if (this.HasMaterial(a))
        {
            this.currentTransform.SetFirstIndex(this.saveVectorsMaterial.Pop());
        }

        if (this.HasPen(a))
        {
            this.currentTransform.SetSecondIndex(this.saveVectorsTexture.Pop());
        }
    }

    /// <summary>
    /// Any ShapeGroup counts, even one without paint; its fill index is then -1.
    /// </summary>
    private bool HasMaterial(IHistoryEntry a)
    {
        return a is ShapeGroup;
    }

    private int GetMaterialIndex(IHistoryEntry a)
    {
        var group = a as ShapeGroup;
        if (group == null)
            return -1;

        return this.GetMaterialId(group.GetPaint());
    }

    /// <summary>
    /// Returns -1 for non-groups and groups without a pen; otherwise it looks up the pen's path
    /// brush in the shared registry.
    /// </summary>
    private int GetPenIndex(IHistoryEntry a)
    {
        var group = a as ShapeGroup;
        if (group == null)
            return -1;

        if (group.GetPen() == null)
            return -1;

        return this.GetMaterialId(group.GetPen().GetPath());
    }

    /// <summary>
    /// Finds or registers a brush. A null brush, or a solid fill whose ToArgb() is 0, gives -1.
    /// Known brushes are found by a linear scan with BrushComparer.IsSameBrush. A new brush gets
    /// Count + 1, so with two brushes known the next is 3, named M3; since entries are never
    /// removed, ids do not repeat.
    /// </summary>
    private int GetMaterialId(Brush3 mat)
    {
        if (mat == null)
            return -1;

        if (mat.GetKind() == BrushKind.Solid)
        {
            var solid = mat as SolidFill;
            if (solid != null && solid.GetShape().ToArgb() == 0)
                return -1;
        }

        foreach (KeyValuePair<int, KeyValueEntry> inner in material)
        {
            if (!BrushComparer.IsSameBrush(inner.Value.Value(), mat))
                continue;

            return inner.Key;
        }

        int id = this.material.Count + 1;
        var mtl = new KeyValueEntry("M" + id.ToString(), mat);
        material.Add(id, mtl);

        return id;
    }

    private bool HasPen(IHistoryEntry a)
    {
        // PushState and PopState both use this test to decide whether the stroke stack is touched.
        var group = a as ShapeGroup;
        if (group == null)
            return false;

        if (group.GetPen() == null)
            return false;

        return true;
    }

    /// <summary>
    /// May return null, in which case AddLineToFbxBuilderAsBlock uses the default thickness.
    /// </summary>
    private PenSettings GetPen(IHistoryEntry a)
    {
        var group = a as ShapeGroup;
        if (group == null)
            return null;

        return group.GetPen();
    }

    /// <inheritdoc/>
    public override void VisitKlr(DrawingGroup a)
    {
        foreach (TreeNode10 shape in a.GetShapes())
        {
            // Each top-level shape starts from the group's transform with scaled set to false, so
            // the scaling in AddGroupNode is applied once per shape tree.
            this.AddGroupNode(a, shape, a.GetTransform(), false);
        }
    }

    private void AddGroupNode(DrawingGroup group, TreeNode10 node, Matrix42 parentTransform, bool scaled)
    {
        // The accumulated node transform is only handed down to children; the vertices written
        // below are transformed by the visitor's primary model.
        Matrix42 transform = parentTransform * node.Transform;
        if (!scaled)
        {
            // Only the first three rows are scaled by the primary model's [0,0] element; M41 to
            // M44 keep their values.
            double scale = this.currentTransform.GetPrimaryModel().GetElements()[0, 0];
            transform.M11 *= (float)scale;
            transform.M12 *= (float)scale;
            transform.M13 *= (float)scale;
            transform.M14 *= (float)scale;
            transform.M21 *= (float)scale;
            transform.M22 *= (float)scale;
            transform.M23 *= (float)scale;
            transform.M24 *= (float)scale;
            transform.M31 *= (float)scale;
            transform.M32 *= (float)scale;
            transform.M33 *= (float)scale;
            transform.M34 *= (float)scale;
        }

        // Same unit-matrix test as in Remove2, deciding whether points are transformed.
        bool identity = true;
        var empty = new Matrix4();
        if (this.currentTransform.GetPrimaryModel() != null)
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (Math.Abs(empty.GetElements()[i, j] - this.currentTransform.GetPrimaryModel().GetElements()[i, j]) > double.Epsilon)
                    {
                        identity = false;
                        break;
                    }
                }

                if (!identity)
                {
                    break;
                }
            }
        }

        foreach (int pathIndex in node.MeshIndices)
        {
            // Indices past the end of the path list are skipped: with 4 paths, index 4 fails
            // because 4 + 1 > 4.
            if (pathIndex + 1 > group.GetPaths().Count)
                continue;

            // Every accepted path goes into the mesh for the current fill index, taken as it is.
            var geometry = this.GetMesh(this.currentTransform.GetFirstIndex());
            ObjectRecord8 record = group.GetPaths()[pathIndex];
            GeometryKind kind = record.Metadata.GetKind();
            // Only records of kind Triangle, Polygon, or both flags together produce geometry.
            if (kind != GeometryKind.Triangle && kind != GeometryKind.Polygon && kind != (GeometryKind.Triangle | GeometryKind.Polygon))
                continue;

            int size = 3;
            // The struct enumerator is driven by hand and disposed in finally, as a foreach would
            // do.
            List<IndexBucket>.Enumerator buckets = record.Metadata.GetBucketEnumerator();
            try
            {
                while (buckets.MoveNext())
                {
                    IndexBucket bucket = buckets.Current;
                    var list = new List<Vector3D2>();
                    foreach (int index in bucket.indices)
                    {
                        Vector33 vertex = record.Items[index];
                        list.Add(new Vector3D2(vertex.X, vertex.Y, vertex.Z));
                    }

                    // A bucket of more than three points is rebuilt as triangles: the points are
                    // normalized into an outer ring and holes, triangulated, and mapped back
                    // through pointMap. An exception in triangulation is swallowed, and whatever
                    // GetResultPoints holds is used.
                    if (bucket.indices.Count > 3)
                    {
                        bool normalize = true;
                        var triangulator = new PolygonTriangulator2();
                        var pointMap = new Dictionary<Vector3D2, Vector3D2>();
                        try
                        {
                            var outer = new List<Vector3D2>();
                            var holes = new List<List<Vector3D2>>();
                            if (normalize)
                            {
                                Tuple<List<Vector3D2>, List<List<Vector3D2>>> rings = PolygonTriangulator2.NormalizeRings(list, holes, out pointMap);
                                outer = rings.Item1;
                                holes = rings.Item2;
                            }

                            triangulator.Triangulate(outer, holes, null);
                        }
                        catch
                        {
                        }

                        list = triangulator.GetResultPoints();
                        if (normalize)
                        {
                            list = PolygonTriangulator2.RemapPoints(list, pointMap);
                        }
                    }

                    // Triples are taken as in Remove2: a bucket of three points is written
                    // directly, and one with fewer than three writes nothing.
                    int n0 = size - 1;
                    while (n0 < list.Count)
                    {
                        var poly = new List<Vector3D2>();
                        for (int j = size - 1; j >= 0; j--)
                        {
                            if (!identity)
                            {
                                var vector = this.currentTransform.GetPrimaryModel().Transform(new double[] { list[n0 - j].GetX(), list[n0 - j].GetY(), list[n0 - j].GetZ(), 1 });
                                var point = new Vector3D2(vector[0], vector[1], vector[2]);
                                poly.Add(point);
                            }
                            else
                            {
                                poly.Add(list[n0 - j]);
                            }
                        }

                        this.AddLineToFbxBuilder(geometry.vertices, geometry.indices, poly);
                        n0 += size;
                    }
                }
            }
            finally
            {
                buckets.Dispose();
            }
        }

        foreach (TreeNode10 child in node.Children)
        {
            // Children receive the accumulated transform with scaled set to true, so they are not
            // scaled again.
            this.AddGroupNode(group, child, transform, true);
        }
    }

    /// <summary>
    /// Output buffers of one mesh. MeshId also serves as the Geometry object id, vertices holds
    /// flat X, Y, Z floats, and indices holds the PolygonVertexIndex list with complemented polygon
    /// ends.
    /// </summary>
    private struct MeshData
    {
        public readonly long MeshId;
        public readonly List<float> vertices;
        public readonly List<int> indices;

        public MeshData(long meshId, List<float> vertices, List<int> indices)
        {
            this.MeshId = meshId;
            this.vertices = vertices;
            this.indices = indices;
        }
    }

    #endregion
}
