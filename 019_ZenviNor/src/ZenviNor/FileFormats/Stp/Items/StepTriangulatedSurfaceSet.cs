/*
 * Models a STEP triangulated surface set: a reference to a coordinates list, a PNMax count,
 * per-point normals, a point index list and triangles given as index arrays. EnumerateNameValues
 * writes the parameters in a fixed order. Parse reads a six-child node in that same order: name,
 * coordinates, PNMax, normals, point indices, triangles. A change to either method's order must be
 * made in both.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Stp.Items;

[ComVisible(false)]
public partial class StepTriangulatedSurfaceSet : StepTessellatedItem
{
    private StepCoordinatesList coordinates;

    private int pnMax;

    /// <summary>
    /// The lists start empty. EnumerateNameValues reads Count on all three, so they must not be set
    /// to null.
    /// </summary>
    private List<double[]> normals = new List<double[]>();

    private List<int> pnIndex = new List<int>();

    private List<int[]> triangles = new List<int[]>();

    /// <summary>
    /// Used only by Parse, which fills every field after construction.
    /// </summary>
    internal StepTriangulatedSurfaceSet() : base(string.Empty)
    {
    }

    /// <summary>
    /// Stores the given lists as they are. Their lengths are not checked against each other or
    /// against PNMax.
    /// </summary>
    public StepTriangulatedSurfaceSet(string name, StepCoordinatesList coordinates, int pNMax, List<double[]> normals, List<int> pNIndex, List<int[]> triangles) : base(name)
    {
        Coordinates = coordinates;
        PNMax = pNMax;
        Normals = normals;
        PNIndex = pNIndex;
        Triangles = triangles;
    }

    public override StepItemType ItemType => StepItemType.TriangulatedSurfaceSet;

    public StepCoordinatesList Coordinates
    {
        get
        {
            return coordinates;
        }
        set
        {
            coordinates = value;
        }
    }

    public int PNMax
    {
        get
        {
            return pnMax;
        }
        set
        {
            pnMax = value;
        }
    }

    public List<double[]> Normals
    {
        get
        {
            return normals;
        }
        set
        {
            normals = value;
        }
    }

    public List<int> PNIndex
    {
        get
        {
            return pnIndex;
        }
        set
        {
            pnIndex = value;
        }
    }

    public List<int[]> Triangles
    {
        get
        {
            return triangles;
        }
        set
        {
            triangles = value;
        }
    }

    internal override double __n66911281fdec653d7e9ed5e6(IStepMeasurer measurer)
    {
        return measurer.Measure(this);
    }

    /// <summary>
    /// Only Coordinates is a separate referenced item. Normals, indices and triangles are written
    /// inline as values.
    /// </summary>
    internal override IEnumerable<StepRepresentationItem> __need58220b5930ea62350a17a()
    {
        yield return Coordinates;
    }

    internal override IEnumerable<EqualityHelper> EnumerateNameValues(StepWriter writer)
    {
        foreach (EqualityHelper item in base.EnumerateNameValues(writer))
        {
            yield return item;
        }
        // Coordinates is written as a reference resolved by the writer, not as an inline value.
        yield return writer.ResolveReference(Coordinates);
        yield return new IndexedElementKey(PNMax);
        // Normals become a list of lists. For example, Normals [[0,0,1]] yields an outer Node3
        // holding one inner Node3 of three doubles. Each double is wrapped with
        // writer.GetQuality().
        EqualityHelper[] array = new EqualityHelper[Normals.Count];
        for (int i = 0; i < Normals.Count; i++)
        {
            double[] array2 = Normals[i];
            EqualityHelper[] array3 = new EqualityHelper[array2.Length];
            for (int j = 0; j < array2.Length; j++)
            {
                array3[j] = new RasterizationSettings(array2[j], writer.GetQuality());
            }
            array[i] = new Node3(array3);
        }
        yield return new Node3(array);
        EqualityHelper[] array4 = new EqualityHelper[PNIndex.Count];
        for (int k = 0; k < PNIndex.Count; k++)
        {
            array4[k] = new IndexedElementKey(PNIndex[k]);
        }
        yield return new Node3(array4);
        // Each triangle array is written at its own length. The code does not require three
        // entries.
        EqualityHelper[] array5 = new EqualityHelper[Triangles.Count];
        for (int l = 0; l < Triangles.Count; l++)
        {
            int[] array6 = Triangles[l];
            EqualityHelper[] array7 = new EqualityHelper[array6.Length];
            for (int m = 0; m < array6.Length; m++)
            {
                array7[m] = new IndexedElementKey(array6[m]);
            }
            array5[l] = new Node3(array7);
        }
        yield return new Node3(array5);
    }

    internal static StepTriangulatedSurfaceSet Parse(StepReferenceResolver resolver, Node3 node)
    {
        ParseContext context = new ParseContext();
        context.surface = new StepTriangulatedSurfaceSet();
        // The six children are read by position below, so their order must match
        // EnumerateNameValues.
        ValueReaderExtensions.RequireCount(node, 6);
        context.surface.Name = ValueReaderExtensions.ReadString(node.GetChildren()[0]);
        // Coordinates is not assigned here. The reference is handed to the resolver together with
        // context.gijr.
        resolver.ResolveReference(node.GetChildren()[1], context.gijr);
        context.surface.PNMax = ValueReaderExtensions.ReadInt(node.GetChildren()[2]);
        Node3 obj = ValueReaderExtensions.AsArray(node.GetChildren()[3]);
        context.surface.Normals = new List<double[]>();
        for (int i = 0; i < obj.GetChildren().Count; i++)
        {
            // Each inner double list is copied into an array, one per normal, keeping file order.
            context.surface.Normals.Add(ValueReaderExtensions.ReadDoubleList(obj.GetChildren()[i]).ToArray());
        }
        context.surface.PNIndex = ValueReaderExtensions.ReadIntList(node.GetChildren()[4]);
        Node3 obj2 = ValueReaderExtensions.AsArray(node.GetChildren()[5]);
        context.surface.Triangles = new List<int[]>();
        for (int j = 0; j < obj2.GetChildren().Count; j++)
        {
            context.surface.Triangles.Add(ValueReaderExtensions.ReadIntList(obj2.GetChildren()[j]).ToArray());
        }
        return context.surface;
    }

    private sealed partial class ParseContext
    {
        /// <summary>
        /// Holds the surface under construction so it can be reached through the context while
        /// references are resolved.
        /// </summary>
        public StepTriangulatedSurfaceSet surface;
    }
}
