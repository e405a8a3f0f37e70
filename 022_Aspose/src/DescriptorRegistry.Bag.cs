/*
 * The constructor adds five PropertyDescriptor entries to the inherited items list, one per
 * PropertyCell field type. Each entry holds a getter delegate, a setter delegate, the cell type
 * and two name strings.
 */
using System;

internal sealed partial class DescriptorRegistry : ResourceContainer
{
	private PropertyCell<PointHandle> pointHandleCell;

	private PropertyCell<PropertyRegistration> registrationCell;

	private PropertyCell<TextHandle> textHandleCell;

	private PropertyCell<ShapeHandle> shapeHandleCell;

	private PropertyCell<ImageHandle> imageHandleCell;

	#region Constructors

	/// <summary>
	/// Initializes a new instance of the <see cref="DescriptorRegistry" /> class.
	/// </summary>
	public DescriptorRegistry()
	{
		// This entry takes its getter from agjt and its setter from xok, two different methods.
		// The other four entries name one method group for both delegates, and the delegate type
		// picks the matching overload.
		items.Add(new PropertyDescriptor(new PropertyGetter<object>(agjt), new Action<object>(xok), typeof(PropertyCell<PointHandle>), new string[]{"QuadFrameSaveHandler", "aggd"}));
		items.Add(new PropertyDescriptor(new PropertyGetter<object>(xol), new Action<object>(xol), typeof(PropertyCell<PropertyRegistration>), new string[]{"BitonalFrameSaveHandler", "bjz"}));
		items.Add(new PropertyDescriptor(new PropertyGetter<object>(xom), new Action<object>(xom), typeof(PropertyCell<TextHandle>), new string[]{"PackedBitsFrameSaveHandler", "czy"}));
		items.Add(new PropertyDescriptor(new PropertyGetter<object>(xon), new Action<object>(xon), typeof(PropertyCell<ShapeHandle>), new string[]{"JpegFrameSaveHandler", "vx"}));
		items.Add(new PropertyDescriptor(new PropertyGetter<object>(xoo), new Action<object>(xoo), typeof(PropertyCell<ImageHandle>), new string[]{"EightRowFrameSaveHandler", "caj"}));
	}
	#endregion
}
