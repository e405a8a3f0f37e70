/*
 * Models two STEP geometry entities, a conical surface and a 3D cartesian point list. Each has a
 * ReadFrom that builds an instance from a parsed parameter Node3 and an EnumerateItems that yields
 * the values to write. Writing yields the base class items first, then this type's own values in
 * the same order that ReadFrom reads them by index, so the two methods must change together. Real
 * numbers are wrapped with the exporter's quality setting for output. On reading, the conical
 * surface's placement arrives through a resolver callback rather than directly.
 */
namespace ZenviNor.FileFormats.Stp.Items
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using CAD;
	using FileFormats.Stp.STPTypes;
	using ZenviNor.FileFormats.Stp.PresentationRepresentations;
	using ZenviNor.FileFormats.Stp.Topologies;
	using ZenviNor.FileFormats.Stp.StructuralShapeElements;
	using ZenviNor.FileFormats.Stp.StructuralShapeProperties;
	using ZenviNor.FileFormats.Stp.ProductRepresentations;
	using ZenviNor.FileFormats.Stp.Presentations;
	using ZenviNor.FileFormats.Stp.Modeling;
	using ZenviNor.FileFormats.Stp.Shapes;
	using ZenviNor.FileFormats.Stp.ComplexType;
	using ZenviNor.FileFormats.Stp.Constants;
	using ZenviNor.FileFormats.Stp.ProfileElements;
	using ZenviNor.FileFormats.Stp.Holes;
	using ZenviNor.FileFormats.Stp.Products;
	using ZenviNor.FileFormats.Stp.Reinforces;
	using ZenviNor.FileFormats.Stp.SectionedSpines;
	using ZenviNor.FileFormats.Stp.StyledItems;
	using ZenviNor.FileFormats.Stp.Tessellations;
	using System.Collections;

	/// <summary>
	/// Represents a conical surface cs_surface in STP file.
	/// </summary>
	[ComVisible(false)]
	public partial class StepConicalSurface : StepElementarySurface
	{
		private readonly StepConicalSurface conicalSurface;

		/// <summary>
		/// Radius and semi-angle are stored exactly as given; no range check is made on either.
		/// </summary>
		public StepConicalSurface(string name, StepAxis2Placement3D position, double _radius, double _semi_angle)
			: base(name, position)
		{
			this.Radius = _radius;
			this.Semi_angle = _semi_angle;
		}

		public StepConicalSurface ConicalSurface { get { return this.conicalSurface; } }

		public double Radius { get; set; }

		public double Semi_angle { get; set; }

		#region Public Properties

		/// <summary>
		/// Gets the type of the file.
		/// </summary>
		/// <value>The type of the file.</value>
		public override StepItemType ItemType { get { return StepItemType.ConicalSurface; } }

		#endregion

		/// <summary>
		/// Appends radius, then semi-angle, after the base items. This order matches parameter
		/// indexes 2 and 3 in ReadFrom, so swapping these yields would exchange the two values on a
		/// write-then-read round trip.
		/// </summary>
		internal override IEnumerable<EqualityHelper> EnumerateItems(StepWriter exporter)
		{
			foreach (var s in base.EnumerateItems(exporter))
				yield return s;

			yield return new RasterizationSettings(this.Radius, exporter.GetQuality());

			yield return new RasterizationSettings(this.Semi_angle, exporter.GetQuality());
		}

		/// <summary>
		/// Requires four parameters, checked through RequireCount, in the order name, placement
		/// reference, radius, semi-angle.
		/// </summary>
		internal static StepConicalSurface ReadFrom(StepReferenceResolver importer, Node3 parameters)
		{
			var item = new StepConicalSurface();
			
			ValueReaderExtensions.RequireCount(parameters, 4);
			item.Name = ValueReaderExtensions.ReadString(parameters.GetChildren()[0]);
			// Position is set only when the resolver invokes this callback, which may happen after
			// ReadFrom returns. The as cast leaves Position null if the referenced entity is not a
			// StepAxis2Placement3D.
			importer.ResolveReference(parameters.GetChildren()[1], v => (item as StepElementarySurface).Position = v as StepAxis2Placement3D);
			item.Radius = ValueReaderExtensions.ReadDouble(parameters.GetChildren()[2]);
			item.Semi_angle = ValueReaderExtensions.ReadDouble(parameters.GetChildren()[3]);

			return item;
		}
	}

	/// <summary>
	/// Class representing coordinate list cartesian_point_list_3d.
	/// </summary>
	[ComVisible(false)]
	public class StepCoordinatesList : StepTessellatedItem
	{
		/// <summary>
		/// n_points
		/// </summary>
		private int nPoints;

		/// <summary>
		/// cp_3d_list
		/// </summary>
		private List<double[]> positionCoords = new List<double[]>();

		/// <summary>
		/// Used by ReadFrom, which fills in the name, count and coordinates after construction; the
		/// name starts as an empty string.
		/// </summary>
		internal StepCoordinatesList() : base(string.Empty)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StepCoordinatesList"/> class.
		/// </summary>
		public StepCoordinatesList(string name, int nPoints, List<double[]> positionCoords) : base(name)
		{
			this.NPoints = nPoints;
			this.PositionCoords = positionCoords;
		}

		/// <summary>
		/// Gets the type of the file.
		/// </summary>
		/// <value>The type of the file.</value>
		public override StepItemType ItemType
		{
			get
			{
				return StepItemType.CoordinatesList;
			}
		}

		public int NPoints
		{
			get
			{
				return this.nPoints;
			}

			set
			{
				this.nPoints = value;
			}
		}

		public List<double[]> PositionCoords
		{
			get
			{
				return this.positionCoords;
			}

			set
			{
				this.positionCoords = value;
			}
		}

		/// <summary>
		/// Writes the point count, then the coordinates as one Node3 holding one inner Node3 per
		/// point. For example, points {0,0,0} and {1,0,0} give an outer Node3 with two inner Node3s
		/// of three values each.
		/// </summary>
		internal override IEnumerable<EqualityHelper> EnumerateItems(StepWriter exporter)
		{
			foreach (var s in base.EnumerateItems(exporter))
				yield return s;

			yield return new IndexedElementKey(this.NPoints);

			EqualityHelper[] arrayA = new EqualityHelper[this.PositionCoords.Count];
			for (int i = 0; i < this.PositionCoords.Count; i++)
			{
				double[] pId = this.PositionCoords[i];
				EqualityHelper[] arrayB = new EqualityHelper[pId.Length];
				// Each point keeps its own length, so rows of different sizes are written as they
				// are.
				for (int j = 0; j < pId.Length; j++)
				{
					arrayB[j] = new RasterizationSettings(pId[j], exporter.GetQuality());
				}

				arrayA[i] = new Node3(arrayB);
			}

			yield return new Node3(arrayA);
		}

		internal static StepCoordinatesList ReadFrom(StepReferenceResolver importer, Node3 parameters)
		{
			StepCoordinatesList item = new StepCoordinatesList();

			ValueReaderExtensions.RequireCount(parameters, 3);
			item.Name = ValueReaderExtensions.ReadString(parameters.GetChildren()[0]);
			// NPoints is taken from the file as written and is not compared with the number of
			// rows read below.
			item.NPoints = ValueReaderExtensions.ReadInt(parameters.GetChildren()[1]);
			var arr = ValueReaderExtensions.AsArray(parameters.GetChildren()[2]);
			item.PositionCoords = new List<double[]>();
			for (int i = 0; i < arr.GetChildren().Count; i++)
			{
				// Each child of the array becomes one point, and its values become a double array
				// in file order.
				item.PositionCoords.Add(ValueReaderExtensions.ReadDoubleList(arr.GetChildren()[i]).ToArray());
			}
			return item;
		}
	}
}
