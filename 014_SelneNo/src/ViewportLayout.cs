/*
 * Sets up a parameter bag with index 0 and a collection holding one LoadProgressView. It stores
 * the collection's bros() result under a decoded key and then attaches OnSourceChanged to the
 * collection.
 */
using System.Collections.Generic;
using SelneNo;

[Tag]
internal sealed class ViewportLayout : ParameterBag
{
	private int index;

	private ItemCollection4<LoadProgressView> layouts;

	public ViewportLayout(Rectangle bounds)
	{
		SetIndex(0);
		SetLayouts(new ItemCollection4<LoadProgressView>());
		LoadProgressView view = new LoadProgressView();
		// The list is 0, 0, width, height, so bounds of 800 by 600 give {0, 0, 800, 600}.
		view.GetViewport().akdg().odz(new List<double> { 0.0, 0.0, (double)bounds.Width, (double)bounds.Height });
		GetLayouts().broq(view);
		SetValue(StringDecoder.DecodeString(312899007), GetLayouts().bros());
		AttachChangeHandler();
	}

	public int GetIndex()
	{
		return this.index;
	}

	private void SetIndex(int value)
	{
		index = value;
	}

	public ItemCollection4<LoadProgressView> GetLayouts()
	{
		return this.layouts;
	}

	private void SetLayouts(ItemCollection4<LoadProgressView> value)
	{
		layouts = value;
	}

	private void AttachChangeHandler()
	{
		GetLayouts().AddHandler(OnSourceChanged);
	}
}
