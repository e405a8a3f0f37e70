/*
 * Holds a tessellated surface and maps it to and from STEP entity parameters. The surface is made
 * of a coordinate list reference, a pNMax count, normals, a pNIndex list, and index arrays for
 * triangle strips and fans. Parse reads seven parameters by position. EnumerateMappedItems emits
 * the same fields after the base items, in the same positional order, so the two must change
 * together. Only the coordinate list is reported as an inner item, and area measurement is handed
 * to an IStepMeasurer visitor.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenviNor.FileFormats.Stp.Items
{
	/// <summary>
	/// Step ComplexTriangulatedSurfaceSet class.
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class StepComplexTriangulatedSurfaceSet : StepTessellatedItem
	{
		/// <summary>
		/// Parse sets this only through the resolver callback, so it stays null if the referenced
		/// entity is not a StepCoordinatesList.
		/// </summary>
		private StepCoordinatesList coordinates;
		private int pNMax;
		/// <summary>
		/// Each entry is one normal held as an array of doubles. Parse builds these from nested
		/// lists, and the writer emits them as a list of lists.
		/// </summary>
		private List<double[]> normals = new List<double[]>();
		private List<int> pNIndex = new List<int>();

		/// <summary>
		/// Each int array is one strip or fan given as a sequence of indices. An empty outer list
		/// is written as an empty list.
		/// </summary>
		private List<int[]> triangleStrips = new List<int[]>();
		private List<int[]> triangleFans = new List<int[]>();

		/// <summary>
		/// Used by Parse, which fills every property afterwards and overwrites the empty name from
		/// the first parameter.
		/// </summary>
		internal StepComplexTriangulatedSurfaceSet()
            : base(string.Empty)
		{
		}

		/// <summary>
		/// init step item
		/// </summary>
		/// <param name="name">item name</param>
		/// <param name="coordinates">coordinates list for current item</param>
		/// <param name="pNMax">pNMax</param>
		/// <param name="normals">normals</param>
		/// <param name="pNIndex">pNIndex</param>
		/// <param name="triangleStrips">triangleStrips</param>
		/// <param name="triangleFans">triangleFans</param>
		public StepComplexTriangulatedSurfaceSet(string name, StepCoordinatesList coordinates, int pNMax, List<double[]> normals, List<int> pNIndex, List<int[]> triangleStrips, List<int[]> triangleFans)
            : base(name)
		{
			this.Coordinates = coordinates;
			this.PNMax = pNMax;
			this.Normals = normals;
			this.PNIndex = pNIndex;
			this.TriangleStrips = triangleStrips;
			this.TriangleFans = triangleFans;
		}

		/// <summary>
		/// Gets value of item type
		/// </summary>
		public override StepItemType ItemType
		{
			get { return StepItemType.ComplexTriangulatedSurfaceSet; }
		}

		/// <summary>
		/// Coordinates list for current item
		/// </summary>
		public StepCoordinatesList Coordinates
		{
			get { return this.coordinates; }
			set { this.coordinates = value; }
		}

		/// <summary>
		/// PNMax
		/// </summary>
		public int PNMax
		{
			get { return this.pNMax; }
			set { this.pNMax = value; }
		}

		/// <summary>
		/// Normals
		/// </summary>
		public List<double[]> Normals
		{
			get { return this.normals; }
			set { this.normals = value; }
		}

		/// <summary>
		/// PNIndex
		/// </summary>
		public List<int> PNIndex
		{
			get { return this.pNIndex; }
			set { this.pNIndex = value; }
		}

		/// <summary>
		/// TriangleStrips
		/// </summary>
		public List<int[]> TriangleStrips
		{
			get { return this.triangleStrips; }
			set { this.triangleStrips = value; }
		}

		/// <summary>
		/// TriangleFans
		/// </summary>
		public List<int[]> TriangleFans
		{
			get { return this.triangleFans; }
			set { this.triangleFans = value; }
		}

		/// <summary>
		/// Double dispatch: the measurer chooses its overload for this type, so the area logic
		/// lives in the visitor.
		/// </summary>
		internal override double GetArea(IStepMeasurer visitor)
		{
			return visitor.Measure(this);
		}

		/// <summary>
		/// Only the coordinate list is yielded as a child item. Normals and index lists are inline
		/// values, not separate items.
		/// </summary>
		internal override IEnumerable<StepRepresentationItem> GetInnerItems()
		{
			yield return this.Coordinates;
		}

		/// <summary>
		/// The order of values here must match the child indices read by Parse: coordinates, pNMax,
		/// normals, pNIndex, strips, then fans.
		/// </summary>
		internal override IEnumerable<EqualityHelper> EnumerateMappedItems(StepWriter writer)
		{
			foreach (var item in base.EnumerateMappedItems(writer))
			{
				yield return item;
			}

			// The coordinates are emitted as a reference resolved by the writer rather than
			// inline.
			yield return writer.ResolveReference(this.Coordinates);

			yield return new IndexedElementKey(this.PNMax);

			int i;
			int j;
			int k;
			int n;

			// Despite the local name, this array holds the normals. Each normal becomes an inner
			// list of doubles, each wrapped with the writer's quality setting, so normals
			// [[0,0,1],[1,0,0]] give one list holding two three-element lists.
			var triangleStrips = new EqualityHelper[this.Normals.Count];
			for (i = 0; i < this.Normals.Count; i++)
			{
				var normals = this.Normals[i];
				var normalItems = new EqualityHelper[normals.Length];
				for (j = 0; j < normals.Length; j++)
				{
					normalItems[j] = new RasterizationSettings(normals[j], writer.GetQuality());
				}
				triangleStrips[i] = new Node3(normalItems);
			}
			yield return new Node3(triangleStrips);

			var pointIndices = new EqualityHelper[this.PNIndex.Count];
			for (i = 0; i < this.PNIndex.Count; i++)
			{
				pointIndices[i] = new IndexedElementKey(this.PNIndex[i]);
			}
			yield return new Node3(pointIndices);

			// Strips and fans have the same shape: one inner list of integer indices per array.
			// For example, strips [[1,2,3,4]] give a list containing one four-element list.
			var triangleStripItems = new EqualityHelper[this.TriangleStrips.Count];
			for (i = 0; i < this.TriangleStrips.Count; i++)
			{
				var triangleStrip = this.TriangleStrips[i];
				var tripItems = new EqualityHelper[triangleStrip.Length];
				for (k = 0; k < triangleStrip.Length; k++)
				{
					tripItems[k] = new IndexedElementKey(triangleStrip[k]);
				}
				triangleStripItems[i] = new Node3(tripItems);
			}
			yield return new Node3(triangleStripItems);

			var triangleFanItems = new EqualityHelper[this.TriangleFans.Count];
			for (i = 0; i < this.TriangleFans.Count; i++)
			{
				var triangleFan = this.TriangleFans[i];
				var fanItems = new EqualityHelper[triangleFan.Length];
				for (n = 0; n < triangleFan.Length; n++)
				{
					fanItems[n] = new IndexedElementKey(triangleFan[n]);
				}
				triangleFanItems[i] = new Node3(fanItems);
			}
			yield return new Node3(triangleFanItems);
		}

		/// <summary>
		/// parse Step line from entity
		/// </summary>
		/// <param name="packer">step reference resolver</param>
		/// <param name="raw">raw data</param>
		/// <returns></returns>
		internal static StepComplexTriangulatedSurfaceSet Parse(StepReferenceResolver packer, Node3 raw)
		{
			var result = new StepComplexTriangulatedSurfaceSet();

			// Seven positional parameters are expected, matching indices 0 to 6 read below.
			ValueReaderExtensions.RequireCount(raw, 7);

            result.Name = ValueReaderExtensions.ReadString(raw.GetChildren()[0]);
			// Coordinates is assigned inside the callback rather than here, whenever the resolver
			// invokes it. A resolved item of another type leaves it null via as.
			packer.ResolveReference(raw.GetChildren()[1], item =>
			{
				result.Coordinates = item as StepCoordinatesList;
			});

            result.PNMax = ValueReaderExtensions.ReadInt(raw.GetChildren()[2]);

            // Parameter 3 is a list of lists, and each inner list becomes one double array. The
            // new list replaces the one from the field initializer.
            var normals = ValueReaderExtensions.AsArray(raw.GetChildren()[3]);
			result.Normals = new List<double[]>();
			for (var i = 0; i < normals.GetChildren().Count; i++)
			{
				result.Normals.Add(ValueReaderExtensions.ReadDoubleList(normals.GetChildren()[i]).ToArray());
			}

			result.PNIndex = ValueReaderExtensions.ReadIntList(raw.GetChildren()[4]);
			
			// Strips at index 5 and fans at index 6 are read the same way, one int array per inner
			// list.
			var triangleStrips = ValueReaderExtensions.AsArray(raw.GetChildren()[5]);
			result.TriangleStrips = new List<int[]>();
			for (var j = 0; j < triangleStrips.GetChildren().Count; j++)
			{
				result.TriangleStrips.Add(ValueReaderExtensions.ReadIntList(triangleStrips.GetChildren()[j]).ToArray());
			}

			var triangleFans = ValueReaderExtensions.AsArray(raw.GetChildren()[6]);
			result.TriangleFans = new List<int[]>();
			for (var k = 0; k < triangleFans.GetChildren().Count; k++)
			{
				result.TriangleFans.Add(ValueReaderExtensions.ReadIntList(triangleFans.GetChildren()[k]).ToArray());
			}

			return result;
		}
	}
}
