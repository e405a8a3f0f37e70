using System.Collections.Generic;
using System.Linq;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using Aspose.PSD.Sources;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources.SmartObjectResources.SmartFilters.Filters
{
	/// <summary>
	/// Gaussian blur smart filter.
	/// <para>The corresponding effect: Filter menu -> Blur -> Gaussian Blur... </para>
	/// </summary>
	public sealed class GaussianBlurSmartFilter : SmartFilter
	{
		/// <summary>
		/// The filter type - "Gaussian Blur" filter.
		/// </summary>
		public const int FilterType = 1198747202;

		/// <summary>
		/// The radius (in pixels) of the blur effect.
		/// </summary>
		private double _radius = 0.1;

		/// <summary>
		/// Initializes a new instance of the <see cref="GaussianBlurSmartFilter"/> class.
		/// </summary>
		public GaussianBlurSmartFilter()
		{
		}

		/// <summary>
		/// Loading path: the radius stays at its 0.1 default unless the base constructor's OnLoad
		/// sets it from the descriptor.
		/// </summary>
		internal GaussianBlurSmartFilter(DescriptorStructure sourceDescriptor) : base(sourceDescriptor)
		{
		}

		/// <summary>
		/// Gets the name of this filter.
		/// </summary>
		public override string Name => "Gaussian Blur";

		/// <summary>
		/// The filter type - "Gaussian Blur" filter.
		/// </summary>
		public override int FilterId => FilterType;

		/// <summary>
		/// Gets the radius (in pixels) of the blur effect.
		/// </summary>
		/// <value>The radius of the blur effect.</value>
		public double Radius
		{
			get
			{
				return _radius;
			}

			set
			{
				// Inclusive range: 0.1 and 1000 pass, and a value outside it throws before the
				// stored radius changes.
				if ((value < 0.1) || (value > 1000))
				{
					throw new System.ArgumentException("Radius must be in 0.1-1000 range.");
				}

				_radius = value;
			}
		}

		internal override DescriptorStructure CreateDescriptor()
		{
			// Starts from the base descriptor and adds only the blur settings, so the shared
			// filter settings come from the base class.
			DescriptorStructure serializationDescriptor = base.CreateDescriptor();

			// The structures are copied into a list so one entry can be inserted or replaced
			// before the array is rebuilt.
			List<OSTypeStructure> items = new List<OSTypeStructure>(serializationDescriptor.Structures);
			ClassID classId = new ClassID("blurEffect");
			ClassID id = new ClassID("GsnB");
			string name = this.Name;
			OSTypeStructure[] structures = new OSTypeStructure[1]
			{
				new UnitStructure(new ClassID("Rds "), this.Radius, UnitTypes.Pixels)
			};
			DescriptorStructure structure2 = new DescriptorStructure(classId, id, name, structures);
			// InsertOrAdd lets a blur entry already in the base structures be handled instead of
			// simply appended as a second copy.
			OSTypeStructure.InsertOrAdd(structure2, items);
			// The rebuilt array replaces the descriptor's structures, so the blur entry is what
			// gets serialized.
			serializationDescriptor.Structures = items.ToArray();

			return serializationDescriptor;
		}
	}
}
