using System;
using Aspose.PSD.FileFormats.Core.Blending;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using Aspose.PSD.Sources;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources.SmartObjectResources.SmartFilters.Filters
{
	/// <summary>
	/// The base class of smart filters for smart objects. E.g. Gaussian Blur.
	/// <para>These smart filters are applied only to smart objects, not regular layers.</para>
	/// </summary>
	public abstract partial class SmartFilter : ICloneable
	{
		/// <summary>
		/// The source descriptor for the any instance.
		/// </summary>
		protected readonly DescriptorStructure sourceDescriptor;

		/// <summary>
		/// The opacity of the smart filter (0 - 100).
		/// By default, 100: the filter applies as is.
		/// </summary>
		private double _opacity;

		/// <summary>
		/// True if smart filter is enabled; otherwise, false.
		/// </summary>
		private bool _isEnabled;

		/// <summary>
		/// A blending mode of resulted smart filter.
		/// By default, <see cref="BlendMode.Normal"/>
		/// </summary> 
		private BlendMode _blendMode;

		/// <summary>
		/// Gets the name of smart filter.
		/// </summary>
		/// <value>The name of smart filter.</value>
		public abstract string Name { get; }

		/// <summary>
		/// Gets the filter id/type of smart filter.
		/// </summary>
		/// <value>The filter ID of smart filter.</value>
		public abstract int FilterId { get; }

		/// <summary>
		/// New filters get a placeholder empty descriptor and the defaults: opacity 100, enabled,
		/// Normal blend mode.
		/// </summary>
		internal SmartFilter()
		{
			sourceDescriptor = new DescriptorStructure(new ClassID(new byte[1] { 0 }), new ClassID("null"), "", new OSTypeStructure[0]);
			// Set through the property, so the 0 to 100 range check also applies to this default.
			this.Opacity = 100d;
			this.IsEnabled = true;
			this.BlendMode = BlendMode.Normal;
		}

		/// <summary>
		/// Loading path: the property defaults are not set here, and OnLoad is expected to fill
		/// them from the descriptor.
		/// </summary>
		internal SmartFilter(DescriptorStructure sourceDescriptor)
		{
			this.sourceDescriptor = sourceDescriptor;
			// Called from the base constructor, so a derived class's own constructor body runs
			// only after OnLoad finishes.
			OnLoad();
		}

		/// <summary>
		/// True if smart filter is enabled; otherwise, false.
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				return _isEnabled;
			}
			set
			{
				_isEnabled = value;
			}
		}

		/// <summary>
		/// The opacity of the smart filter (0 - 100).
		/// By default, 100: the filter applies as is.
		/// </summary>
		public double Opacity
		{
			get
			{
				return _opacity;
			}
			set
			{
				// Both ends are inclusive: 0 and 100 are accepted, while -0.5 or 100.1 throw and
				// leave the previous opacity in place.
				if ((value < 0.0) || (value > 100.0))
				{
					throw new ArgumentException("Opacity must be in 0.0-100.0 range.");
				}

				_opacity = value;
			}
		}
		
		/// <summary>
		/// The blending mode of this smart filter. 
		/// By default, <see cref="Aspose.PSD.FileFormats.Core.Blending.BlendMode.Normal"/>
		/// </summary>
		public BlendMode BlendMode
		{
			get
			{
				return _blendMode;
			}
			set
			{
				_blendMode = value;
			}
		}

		/// <summary>
		/// Applies this filter to rasterImage and save result to the same <paramref name="rasterImage"/> instance.
		/// </summary>
		/// <param name="rasterImage">The layer or image to which filter applies.</param>
		public virtual void Apply(RasterImage rasterImage)
		{
			// Wraps this filter in a one-element array so the single filter goes through the same
			// shared path used for a filter list.
			FilterApplier.ApplyFilters(rasterImage, new SmartFilter[] { this });
		}

		/// <summary>
		/// Applies this filter to rasterImage with the mask and save result to the same <paramref name="layerWithMask"/> instance.
		/// </summary>
		/// <param name="layerWithMask">The layer with mask to which filter applies.</param>
		public virtual void ApplyToMask(Layer layerWithMask)
		{
			// Uses the overload for a layer with a mask, so the mask is taken into account when
			// the filter is applied.
			FilterApplier.ApplyFilters(layerWithMask, new SmartFilter[] { this });
		}

		/// <summary>
		/// Gets the clone of source 
		/// </summary>
		/// <returns>The copy of source smart filter.</returns>
		public SmartFilter Clone()
		{
			// The clone is shallow: the copy shares the same sourceDescriptor object with the
			// original.
			return (SmartFilter)this.MemberwiseClone();
		}

		object ICloneable.Clone()
		{
			// The explicit interface version returns the same shallow copy as the public Clone
			// method.
			return this.MemberwiseClone();
		}
	}
}
