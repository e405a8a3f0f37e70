/*
 * Keeps the data of a STEP complex triangulated face and converts it to and from the parameter
 * tree used by the STEP reader and writer. The face holds a coordinates list, a PN maximum, a list
 * of normals, a geometric link, an index list, triangle strips and triangle fans.
 * EnumerateNameValues writes these after the base values in the same order that Read takes them
 * from positions 1 to 7 of an eight-element node. The two item references are returned by
 * GetChildItems, and during Read they are handed to the resolver rather than assigned directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNor.FileFormats.Stp.Items
{
    /// <summary>
    /// This is the ITEM object to store complex triangulated face property
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class StepComplexTriangulatedFace : StepTessellatedFace
    {
        /// <summary>
        /// Backing field for Coordinates; it starts null when the default constructor is used.
        /// </summary>
        private StepCoordinatesList ggsb;

        private int ggsc;

        private StepRepresentationItem ggse;

        /// <summary>
        /// Backing field for Normals. It starts as an empty list so a face built by the default
        /// constructor writes an empty normals list.
        /// </summary>
        private List<double[]> ggsd = new List<double[]>();

        private List<int> ggsf = new List<int>();

        private List<int[]> ggsg = new List<int[]>();

        private List<int[]> ggsh = new List<int[]>();

        /// <summary>
        /// Default constructor
        /// </summary>
        public StepComplexTriangulatedFace() : base(string.Empty)
        {
        }

        /// <summary>
        /// Constructor with data
        /// </summary>
        public StepComplexTriangulatedFace(string name, StepCoordinatesList coordinates, int pNMax, List<double[]> normals, StepRepresentationItem geometricLink, List<int> pNIndex, List<int[]> triangleStrips, List<int[]> triangleFans) : base(name)
        {
            // Each list is stored by reference, so later changes the caller makes to these lists
            // also change this face.
            this.Coordinates = coordinates;
            this.PNMax = pNMax;
            this.Normals = normals;
            this.GeometricLink = geometricLink;
            this.PNIndex = pNIndex;
            this.TriangleStrips = triangleStrips;
            this.TriangleFans = triangleFans;
        }

        /// <summary>
        /// Returns ITEM type
        /// </summary>
        public override StepItemType ItemType => StepItemType.ComplexTriangulatedFace;

        /// <summary>
        /// Gets coordinates list
        /// </summary>
        public StepCoordinatesList Coordinates { get => this.ggsb; set => this.ggsb = value; }

        /// <summary>
        /// Gets PN max number
        /// </summary>
        public int PNMax { get => this.ggsc; set => this.ggsc = value; }

        /// <summary>
        /// Gets normals
        /// </summary>
        public List<double[]> Normals { get => this.ggsd; set => this.ggsd = value; }

        /// <summary>
        /// Get geometric link
        /// </summary>
        public StepRepresentationItem GeometricLink { get => this.ggse; set => this.ggse = value; }

        /// <summary>
        /// Gets a list of index 
        /// </summary>
        public List<int> PNIndex { get => this.ggsf; set => this.ggsf = value; }

        /// <summary>
        /// Gets monotone triangle strips
        /// </summary>
        public List<int[]> TriangleStrips { get => this.ggsg; set => this.ggsg = value; }

        /// <summary>
        /// Gets triangle fans, each an int array written as its own nested list.
        /// </summary>
        public List<int[]> TriangleFans { get => this.ggsh; set => this.ggsh = value; }

        /// <summary>
        /// Gets the length by passing this face to the measurer's overload for complex triangulated
        /// faces.
        /// </summary>
        internal override double GetLength(IStepMeasurer measurer)
        {
            return measurer.Measure(this);
        }

        internal override IEnumerable<StepRepresentationItem> GetChildItems()
        {
            // Both referenced items are yielded so that a walk over child items reaches the
            // coordinates list and the geometric link.
            yield return this.Coordinates;
            yield return this.GeometricLink;
        }

        internal override IEnumerable<EqualityHelper> EnumerateNameValues(StepWriter writer)
        {
            foreach (var obj in base.EnumerateNameValues(writer))
                yield return obj;

            // The coordinates list is written as a reference resolved by the writer, not inline.
            yield return writer.ResolveReference(this.Coordinates);

            yield return new IndexedElementKey(this.PNMax);

            // Normals become a list of lists. For example, Normals [[0,0,1]] gives one outer entry
            // holding three numeric values, each formatted with the writer's quality setting.
            var normals = new EqualityHelper[this.Normals.Count];
            for (int i3 = 0; i3 < this.Normals.Count; i3++)
            {
                double[] normal = this.Normals[i3];
                var components = new EqualityHelper[normal.Length];
                for (int k = 0; k < normal.Length; k++)
                {
                    components[k] = new RasterizationSettings(normal[k], writer.GetQuality());
                }
                normals[i3] = new Node3(components);
            }
            // An empty Normals list still produces an empty list value, which keeps the later
            // values in their positions.
            yield return new Node3(normals);

            yield return writer.ResolveReference(this.GeometricLink);

            // PNIndex is a flat list, so each int is wrapped on its own, with no inner nodes.
            var indices = new EqualityHelper[this.PNIndex.Count];
            for (int i5 = 0; i5 < this.PNIndex.Count; i5++)
            {
                indices[i5] = new IndexedElementKey(this.PNIndex[i5]);
            }
            yield return new Node3(indices);

            // Strips and fans are nested like normals: one inner list per int array, so
            // [[1,2,3],[4,5]] gives two inner lists of three and two values.
            var strips = new EqualityHelper[this.TriangleStrips.Count];
            for (int i8 = 0; i8 < this.TriangleStrips.Count; i8++)
            {
                int[] strip = this.TriangleStrips[i8];
                var stripValues = new EqualityHelper[strip.Length];
                for (int k = 0; k < strip.Length; k++)
                {
                    stripValues[k] = new IndexedElementKey(strip[k]);
                }
                strips[i8] = new Node3(stripValues);
            }
            yield return new Node3(strips);

            var fans = new EqualityHelper[this.TriangleFans.Count];
            for (int i9 = 0; i9 < this.TriangleFans.Count; i9++)
            {
                int[] fan = this.TriangleFans[i9];
                var fanValues = new EqualityHelper[fan.Length];
                for (int k = 0; k < fan.Length; k++)
                {
                    fanValues[k] = new IndexedElementKey(fan[k]);
                }
                fans[i9] = new Node3(fanValues);
            }
            yield return new Node3(fans);
        }

        internal static StepComplexTriangulatedFace Read(StepReferenceResolver resolver, Node3 node)
        {
            StepComplexTriangulatedFace results = new StepComplexTriangulatedFace();
            ImportState state = new ImportState();
            state.Face = results;

            // The node must hold exactly the eight parameters read below; the reads that follow
            // index children 0 to 7 directly.
            ValueReaderExtensions.RequireCount(node, 8);

            results.Name = ValueReaderExtensions.ReadString(node.GetChildren()[0]);

            // The coordinates reference is given to the resolver with a callback on the import
            // state, so this method never assigns Coordinates itself.
            resolver.ResolveReference(node.GetChildren()[1], new Action<StepItemHolder>(state.SetCoordinates));

            results.PNMax = ValueReaderExtensions.ReadInt(node.GetChildren()[2]);

            // Each child of the normals array is read as a list of doubles and stored as its own
            // array; an empty array leaves Normals empty.
            var values3 = ValueReaderExtensions.AsArray(node.GetChildren()[3]);
            results.Normals = new List<double[]>();
            for (int i3 = 0; i3 < values3.GetChildren().Count; i3++)
            {
                results.Normals.Add(ValueReaderExtensions.ReadDoubleList(values3.GetChildren()[i3]).ToArray());
            }

            // Like the coordinates, the geometric link is set only through the import state
            // callback.
            resolver.ResolveReference(node.GetChildren()[4], new Action<StepItemHolder>(state.SetGeometricLink));

            results.PNIndex = ValueReaderExtensions.ReadIntList(node.GetChildren()[5]);

            // Each strip child is read as an int list and turned into an array, so the result
            // mirrors the nested form that EnumerateNameValues writes.
            var values8 = ValueReaderExtensions.AsArray(node.GetChildren()[6]);
            results.TriangleStrips = new List<int[]>();
            for (int i8 = 0; i8 < values8.GetChildren().Count; i8++)
            {
                results.TriangleStrips.Add(ValueReaderExtensions.ReadIntList(values8.GetChildren()[i8]).ToArray());
            }

            var values9 = ValueReaderExtensions.AsArray(node.GetChildren()[7]);
            results.TriangleFans = new List<int[]>();
            for (int i9 = 0; i9 < values9.GetChildren().Count; i9++)
            {
                results.TriangleFans.Add(ValueReaderExtensions.ReadIntList(values9.GetChildren()[i9]).ToArray());
            }


            // Coordinates and GeometricLink may still be unset here, because they are filled only
            // through the resolver callbacks.
            return results;
        }

        private sealed partial class ImportState
        {
            /// <summary>
            /// Points the resolver callbacks at the face that is being read.
            /// </summary>
            public StepComplexTriangulatedFace Face;
        }
    }
}
