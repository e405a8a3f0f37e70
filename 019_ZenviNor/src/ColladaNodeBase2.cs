/*
 * Base for Collada node elements that holds per-node state: a color context, a 4x4 matrix, a
 * material binding, an array of orients, an origin, and a map from point sequences to orientation
 * types. The Get and Set pairs store and return the values as given, with no checks. The
 * orientation map is created in the constructor, so GetOrientations does not return null on a new
 * node. AddOrientation skips null keys and inserts a new PointSequence3 built from the given key's
 * points, not the key object itself.
 */
using ZenviNor.FileFormats.Collada.FileParser;
using ZenviNor.FileFormats.Collada.FileParser.Elements;
using System.Collections.Generic;

internal abstract class ColladaNodeBase2 : ElementHolder, IPayloadHolder, IBindMaterialHolder, IColladaTransform, BoneSet, IContextProvider
{
    protected ColladaNodeBase2(ColladaElement parentElement)
      : base(parentElement)
    {
        // The map is created here so that AddOrientation and GetOrientations work from
        // construction onward.
        this.orientations = new Dictionary<PointSequence3, OrientationTypes>();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ArgbColor3 GetContext()
    {
        return this.context;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetContext(ArgbColor3 value)
    {
        this.context = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Matrix4 GetContent()
    {
        return this.content;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetContent(Matrix4 value)
    {
        this.content = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public BindMaterial GetBindMaterial()
    {
        return this.bindMaterial;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetBindMaterial(BindMaterial value)
    {
        this.bindMaterial = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Orient[] GetOrients()
    {
        return this.orients;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetOrients(Orient[] value)
    {
        this.orients = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Origin GetOrigin()
    {
        return this.origin;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetOrigin(Origin value)
    {
        this.origin = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Dictionary<PointSequence3, OrientationTypes> GetOrientations()
    {
        // Returns the live map, so any change a caller makes to it also changes this node.
        return this.orientations;
    }

    public void AddOrientation(PointSequence3 paramName, OrientationTypes orient)
    {
        // A null key is ignored, and nothing is added.
        if (paramName == null)
        {
            return;
        }
        // Dictionary.Add throws ArgumentException if the map already holds a key equal to the new
        // sequence.
        this.orientations.Add(new PointSequence3(paramName.GetPoints()), orient);
    }

    private Dictionary<PointSequence3, OrientationTypes> orientations;
    private ArgbColor3 context;
    private Matrix4 content;
    private BindMaterial bindMaterial;
    private Orient[] orients;
    private Origin origin;
}
