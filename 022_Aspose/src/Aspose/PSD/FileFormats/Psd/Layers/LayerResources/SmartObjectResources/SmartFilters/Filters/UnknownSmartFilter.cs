using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources.SmartObjectResources.SmartFilters.Filters
{
	/// <summary>
	/// The unknown smart filter.
	/// </summary>
	public sealed class UnknownSmartFilter : SmartFilter
	{
		/// <summary>
		/// The name and id fields are only read in this file; nothing shown here assigns them.
		/// </summary>
		private string _name;
		private int _filterId;

		/// <summary>
		/// Unknown filters are built only from a loaded descriptor, since no public constructor is
		/// declared.
		/// </summary>
		internal UnknownSmartFilter(DescriptorStructure sourceDescriptor) : base(sourceDescriptor)
		{
		}

		/// <summary>
		/// Gets the name of this filter.
		/// </summary>
		public override string Name
		{
			get
			{
				return _name;
			}
		}

		/// <summary>
		/// Gets the filter id of this filter.
		/// </summary>
		public override int FilterId
		{
			get
			{
				return _filterId;
			}
		}
	}
}
