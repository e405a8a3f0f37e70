/*
 * Writes a gradient background object. Close emits the xdata, reactor count and flags, the
 * gradient mode, three colors, horizon, height and rotation, then the reactor handles.
 * CollectReferences builds those handles from the soft owner, so it must run before Close for them
 * to be written.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects.Background;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class GradientBackgroundObject : CadObjectRecord3
{
	public GradientBackgroundObject(BitWriter5 buffer, CadGradientBackground background, DimensionData data) : base(AcDbObjectType.GRADIENT_BACKGROUND, data)
	{
		this.SetBuffer(buffer);
		this.background = background;
		// Starts with an empty reactor list, which CollectReferences fills later.
		this.SetReactors(new List<HandleEntry>());
	}

	public override void Close()
	{
		this.WriteXData(this.background.XdataContainer);
		this.GetObjectReader().__n05a56aa7f81a8afd4dcc3aaa(0);
		this.WriteInteger(this.background.Numreactors);
		this.GetObjectReader().__n235b4e91d08112807962a08f(true);
		this.GetObjectReader().__ne7c4a80647f50e22ac669485(false);
		this.WriteInteger(this.background.GetGradientMode());
		this.WriteInteger(this.background.ColorTopValue);
		this.WriteInteger(this.background.ColorMiddleValue);
		this.WriteInteger(this.background.ColorBottomValue);
		this.WriteDouble(this.background.Horizon);
		this.WriteDouble(this.background.Height);
		this.WriteDouble(this.background.Rotation);
		this.OnInitialize();
	}

	public override void CollectReferences(ItemCollection12 items)
	{
		if (!string.IsNullOrEmpty(this.background.SoftOwner))
		{
			// The soft owner is parsed as hex, so "1A" becomes handle 26, and non-hex text throws.
			long handle = Convert.ToInt64(this.background.SoftOwner, 16);
			HandleEntry item = new HandleEntry();
			item.SetCode(4);
			// The index holds how many significant bytes the handle needs.
			item.SetIndex(this.CountSignificantBytes(handle));
			item.SetHandle(handle);
			this.GetReactors().Add(item);
			if (this.background.Numreactors > 0)
			{
				// When there are any reactors, the same entry is added a second time.
				this.GetReactors().Add(item);
			}
		}
	}

	protected List<HandleEntry> GetReactors()
	{
		return this.reactors;
	}

	protected void SetReactors(List<HandleEntry> value)
	{
		this.reactors = value;
	}

	protected override void OnInitialize()
	{
		// Entries are written in insertion order.
		foreach (HandleEntry entry in this.GetReactors())
		{
			this.__n93c0563273cdad678246dfe8(entry);
		}
	}

	private readonly CadGradientBackground background;

	private List<HandleEntry> reactors;
}
