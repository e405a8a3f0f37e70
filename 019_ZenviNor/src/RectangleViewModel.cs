/*
 * Settings object for a rectangle: the constructor sets state 1, wraps the rectangle in a tah
 * view, stores the view's properties under a fixed key and then hooks OnChanged2 to the view.
 */
using System;

[StringValue]
internal sealed class RectangleViewModel : SettingsBase2
{
	private int state;

	private tah view;

	public RectangleViewModel(ZenviNor.Rectangle A_1)
	{
		SetState(1);
		SetView(new tah(A_1));
		SetValue(ResourceStrings2.GetString(-923777998), GetView().GetProperties());
		Subscribe();
	}

	public int GetState()
	{
		return state;
	}

	private void SetState(int A_1)
	{
		state = A_1;
	}

	public tah GetView()
	{
		return view;
	}

	private void SetView(tah A_1)
	{
		view = A_1;
	}

	private void Subscribe()
	{
		tah current = GetView();
		current.AddHandler(new EventHandler(OnChanged2));
	}
}
