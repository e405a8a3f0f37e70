using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Stp.Items
{
    /// <summary>
    /// Represents a triangulated face in STEP format, which is used to define a surface with a group of triangles.
    /// </summary>
    [ComVisible(false)]
    public class StepTriangulatedFace : StepTessellatedFace
    {
        private StepCoordinatesList coordinates;
        private int pNMax;
        private StepRepresentationItem geometricLink;

        /// <summary>
        /// The collections start empty so a face built with the parameterless constructor can
        /// serialize without null checks on them.
        /// </summary>
        private List<double[]> normals = new List<double[]>();
        private List<int> pNIndex = new List<int>();
        private List<int[]> triangles = new List<int[]>();

        /// <summary>
        /// Initializes a new instance of the <see cref="StepTriangulatedFace"/> class.
        /// </summary>
        public StepTriangulatedFace() : base(string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StepTriangulatedFace"/> class.
        /// </summary>
        /// <param name="name">The name of the triangulated face</param>
        /// <param name="coordinates">The coordinates of the triangulated face</param>
        /// <param name="pNMax">The maximum number of points in the triangulated face</param>
        /// <param name="normals">The normals of the triangulated face</param>
        /// <param name="geometricLink">The geometric link of the triangulated face</param>
        /// <param name="pNIndex">The indices of the points in the triangulated face</param>
        /// <param name="triangles">The triangles of the triangulated face</param>
        public StepTriangulatedFace(string name, StepCoordinatesList coordinates, int pNMax, List<double[]> normals, StepRepresentationItem geometricLink, List<int> pNIndex, List<int[]> triangles) : base(name)
        {
            this.Coordinates = coordinates;
            this.PNMax = pNMax;
            this.Normals = normals;
            this.GeometricLink = geometricLink;
            this.PNIndex = pNIndex;
            this.Triangles = triangles;
        }

        /// <summary>
        /// Gets the step item type.
        /// </summary>
        public override StepItemType ItemType
        {
            get
            {
                return StepItemType.TriangulatedFace;
            }
        }

        /// <summary>
        /// Gets or sets the coordinates.
        /// </summary>
        public StepCoordinatesList Coordinates { get => this.coordinates; set => this.coordinates = value; }

        /// <summary>
        /// Gets or sets the maximum number of points.
        /// </summary>
        public int PNMax { get => this.pNMax; set => this.pNMax = value; }

        /// <summary>
        /// Gets or sets the normals.
        /// </summary>
        public List<double[]> Normals { get => this.normals; set => this.normals = value; }

        /// <summary>
        /// Gets or sets the geometric link.
        /// </summary>
        public StepRepresentationItem GeometricLink { get => this.geometricLink; set => this.geometricLink = value; }

        /// <summary>
        /// Gets or sets the point indices.
        /// </summary>
        public List<int> PNIndex { get => this.pNIndex; set => this.pNIndex = value; }

        /// <summary>
        /// Gets or sets the triangles.
        /// </summary>
        public List<int[]> Triangles { get => this.triangles; set => this.triangles = value; }

        /// <summary>
        /// Gets the definition hash.
        /// </summary>
        /// <param name="measurer">The measurer</param>
        /// <returns>The definition hash</returns>
        internal override double GetDefinitionHash(IStepMeasurer measurer)
        {
            return measurer.Measure(this);
        }

        /// <summary>
        /// Gets the needed entities.
        /// </summary>
        /// <returns>The needed entities</returns>
        internal override IEnumerable<StepRepresentationItem> GetNeededEntities()
        {
            // Both referenced items are listed so they are written before this face can refer to
            // them; either may be null if never assigned.
            yield return this.Coordinates;
            yield return this.GeometricLink;
        }

        /// <summary>
        /// Gets the serialization items.
        /// </summary>
        /// <param name="writer">The writer</param>
        /// <returns>The serialization items</returns>
        internal override IEnumerable<EqualityHelper> ToStepItems(StepWriter writer)
        {
            // Base values such as the name come first, so the position of every field below
            // depends on how many items the base class yields.
            foreach (EqualityHelper e in base.ToStepItems(writer))
                yield return e;

            yield return writer.ResolveReference(Coordinates);

            // The point count is written as given and is not recomputed from Coordinates or
            // PNIndex, so callers must keep it consistent themselves.
            yield return new IndexedElementKey(PNMax);

            var normalsArray = new EqualityHelper[Normals.Count];
            for (int i = 0; i < Normals.Count; i++)
            {
                double[] normal = Normals[i];
                var normalArray = new EqualityHelper[normal.Length];
                for (int j = 0; j < normal.Length; j++)
                {
                    // Each normal component is wrapped with the writer's quality setting, so the
                    // same normal can serialize differently at different quality levels.
                    normalArray[j] = (new RasterizationSettings(normal[j], writer.GetQuality()));
                }

                normalsArray[i] = (new Node3(normalArray));
            }
            // Normals are written as a nested list of lists; an empty Normals list still yields an
            // empty outer list rather than being omitted.
            yield return (new Node3(normalsArray));

            yield return writer.ResolveReference(GeometricLink);

            var pnIndexArray = new EqualityHelper[PNIndex.Count];
            for (int i = 0; i < PNIndex.Count; i++)
            {
                pnIndexArray[i] = new IndexedElementKey(PNIndex[i]);
            }
            // Point indices are written as a flat list, one entry per PNIndex value, in list
            // order.
            yield return (new Node3(pnIndexArray));

            var trianglesArray = new EqualityHelper[Triangles.Count];
            for (int i = 0; i < Triangles.Count; i++)
            {
                int[] triangle = Triangles[i];
                var triangleArray = new EqualityHelper[triangle.Length];
                for (int j = 0; j < triangle.Length; j++)
                {
                    triangleArray[j] = new IndexedElementKey(triangle[j]);
                }

                trianglesArray[i] = (new Node3(triangleArray));
            }

            // Triangles are written as a list of index lists, each inner list matching the length
            // of its source array.
            yield return (new Node3(trianglesArray));
        }

        /// <summary>
        /// Reads the triangulated face from the parsed data.
        /// </summary>
        /// <param name="resolver">The reference resolver</param>
        /// <param name="node">The parsed node</param>
        /// <returns>The triangulated face</returns>
        internal static StepTriangulatedFace Read(StepReferenceResolver resolver, Node3 node)
        {
            var result = new StepTriangulatedFace();
            // The parsed entity must hold exactly seven values, read in the fixed order name,
            // coordinates, point count, normals, geometric link, point indices, triangles; the
            // writer emits them in that same order.
            ValueReaderExtensions.RequireCount(node, 7);

            result.Name = ValueReaderExtensions.ReadString(node.GetChildren()[0]);
            // The coordinates may be resolved later through a callback, so Coordinates can still
            // be null right after this method returns until the resolver has run it.
            resolver.ResolveReference(node.GetChildren()[1], (x) => result.Coordinates = (StepCoordinatesList)x);
            result.PNMax = ValueReaderExtensions.ReadInt(node.GetChildren()[2]);
            // Each normal is read as its own list, so normals are not forced to three components;
            // a normal with two values is kept as a two-element array.
            var normalsArray = ValueReaderExtensions.AsArray(node.GetChildren()[3]);

            result.Normals = new List<double[]>();
            for (int i = 0; i < normalsArray.GetChildren().Count; i++)
            {
                result.Normals.Add(ValueReaderExtensions.ReadDoubleList(normalsArray.GetChildren()[i]).ToArray());
            }

            // The geometric link is also set by a deferred callback; it is cast to
            // StepRepresentationItem, so a referenced entity of another type fails when the
            // callback runs.
            resolver.ResolveReference(node.GetChildren()[4], (x) => result.GeometricLink = (StepRepresentationItem)x);
            result.PNIndex = ValueReaderExtensions.ReadIntList(node.GetChildren()[5]);

            Node3 trianglesArray = ValueReaderExtensions.AsArray(node.GetChildren()[6]);
            result.Triangles = new List<int[]>();
            for (int i = 0; i < trianglesArray.GetChildren().Count; i++)
            {
                // Triangle rows are copied as read, with no check that each holds three indices or
                // that the indices fall within the point count.
                result.Triangles.Add(ValueReaderExtensions.ReadIntList(trianglesArray.GetChildren()[i]).ToArray());
            }

            return result;
        }
    }
}
