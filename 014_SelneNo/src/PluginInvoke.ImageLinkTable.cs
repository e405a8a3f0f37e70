/*
 * Checks layers against one fixed container image and then passes them to a group registry that
 * gives out and looks up short group ids.
 */
using System;
using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// Groups layers of a container image into linked sets<br/>
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class ImageLinkTable
{
	/// <summary>
	/// Link container object<br/>
	/// </summary>
	[JsonProperty]
	private Image container;
	/// <summary>
	/// The links registry.<br/>
	/// </summary>
	[JsonProperty]
	private LayerGroupRegistry linksRegistry;
	/// <summary>
	/// Der Konstruktor.<br/>
	/// </summary>
	/// <param name="container">Link container object</param>
	/// <param name="linksRegistry">The links registry.</param>
	internal ImageLinkTable(Image container, LayerGroupRegistry linksRegistry)
	{
		this.container = container;
		this.linksRegistry = linksRegistry;
	}

	/// <summary>
	/// Rejects a null or empty array and any layer whose Container is not this table's container
	/// object. Every layer is checked before the registry is touched, so one foreign layer stops
	/// the whole group.
	/// </summary>
	public short RegisterLinks(PsdLayer[] layers)
	{
		if (layers == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312894076));
		}
		if (layers.Length < 1)
		{
			throw new ArgumentException(StringDecoder.DecodeString(312894067), StringDecoder.DecodeString(312894014));
		}
		foreach (PsdLayer layer in layers)
		{
			if (!ReferenceEquals(layer.Container, this.container))
			{
				throw new ArgumentException(StringDecoder.DecodeString(312894005), StringDecoder.DecodeString(312894855));
			}
		}
		return this.linksRegistry.RegisterGroup(layers);
	}

	/// <summary>
	/// Runs the same null and container checks as FindLinkId, then hands the layer to the
	/// registry's DetachLayer.
	/// </summary>
	public void AddLink(PsdLayer layer)
	{
		if (layer == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312894874));
		}
		if (!ReferenceEquals(layer.Container, this.container))
		{
			throw new ArgumentException(StringDecoder.DecodeString(312894865), StringDecoder.DecodeString(312894818));
		}
		this.linksRegistry.DetachLayer(layer);
	}

	/// <summary>
	/// No checks are made here: the id goes straight to the registry.
	/// </summary>
	public PsdLayer[] GetLinks(short groupId)
	{
		return this.linksRegistry.GetLayersInGroup(groupId);
	}

	public short FindLinkId(PsdLayer layer)
	{
		if (layer == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312894841));
		}
		if (!ReferenceEquals(layer.Container, this.container))
		{
			throw new ArgumentException(StringDecoder.DecodeString(312894865), StringDecoder.DecodeString(312894732));
		}
		return this.linksRegistry.GetGroupId(layer);
	}
}
