using System;
using System.Collections.Generic;

/// <summary>
/// Collects layer descriptors from typed records.
/// </summary>
internal sealed class LayerListing : StyleValueBase
{
	// Contains the collected descriptors.
	private readonly List<LayerListing.LayerDescriptor> properties;
	// The label
	private String defaultCss;

	/// <summary>
	/// Initializes a new instance of the <see cref="LayerListing" /> class.
	/// </summary>
	/// <param name="source">Source value.</param>
	private LayerListing(ValueCodeBase source) : base(source)
	{
		this.properties = new List<LayerListing.LayerDescriptor>();
		// The `as` cast gives null when the source is not a ValueList, and the foreach then throws
		// NullReferenceException. Every element is also cast to TypedRecord.
		foreach (TypedRecord cs in source as ValueList)
		{
			// Only records with code 21 or 22 become descriptors, and only their value is set; the
			// name and the enabled flag keep their defaults.
			if (cs.GetCode2() == 21 || cs.GetCode2() == 22)
			{
				LayerListing.LayerDescriptor descriptor = LayerListing.LayerDescriptor.Create();
				descriptor.Value(cs.GetStringValue());
				this.properties.Add(descriptor);
			}
		}
	}

	/// <summary>
	/// Creates a new instance of the <see cref="LayerListing" /> class.
	/// </summary>
	/// <param name="source">Source value.</param>
	/// <returns>new Instance of <see cref="LayerListing" />.</returns>
	internal static LayerListing Create(ValueCodeBase source)
	{
		return new LayerListing(source);
	}

	/// <summary>
	/// Gets the collected descriptors.
	/// </summary>
	/// <returns>List of descriptors.</returns>
	internal List<LayerListing.LayerDescriptor> GetDescriptors()
	{
		return this.properties;
	}

	/// <summary>
	/// Gets the label.
	/// </summary>
	/// <returns>The label.</returns>
	public String GetLabel()
	{
		// Nothing in this class assigns the label, so it stays null.
		return this.defaultCss;
	}

	/// <summary>
	/// Represents a descriptor held by <see cref="LayerListing" />
	/// </summary>
	internal sealed class LayerDescriptor
	{
		// descriptor name
		private String css;
		// Value indicating if the descriptor is enabled
		private bool ef;
		// descriptor value
		private String l;

		/// <summary>
		/// Initializes a new instance of the <see cref="LayerListing.LayerDescriptor" /> class.
		/// </summary>
		private LayerDescriptor()
		{
		}

		/// <summary>
		/// Returns a new instance of <see cref="LayerListing.LayerDescriptor" />.
		/// </summary>
		/// <returns>New Instance of <see cref="LayerListing.LayerDescriptor" />.</returns>
		internal static LayerListing.LayerDescriptor Create()
		{
			return new LayerListing.LayerDescriptor();
		}

		/// <returns>True if the descriptor is enabled.</returns>
		public bool IsEnabled()
		{
			return this.ef;
		}

		/// <summary>
		/// Sets whether the descriptor is enabled.
		/// </summary>
		/// <param name="value">True if enabled.</param>
		internal void IsEnabled(bool value)
		{
			this.ef = value;
		}

		/// <returns>Descriptor value.</returns>
		public String Value()
		{
			return this.l;
		}

		/// <summary>
		/// Sets the value part of descriptor.
		/// </summary>
		/// <param name="value">Value part of descriptor.</param>
		internal void Value(String value)
		{
			this.l = value;
		}

		/// <returns>Name of descriptor.</returns>
		public String Name()
		{
			return this.css;
		}

		/// <summary>
		/// Sets the name part of descriptor.
		/// </summary>
		/// <param name="value">Name of descriptor.</param>
		internal void Name(String value)
		{
			this.css = value;
		}
	}
}
