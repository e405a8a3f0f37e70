///<summary>
/// Applies a color transform to a buffer of packed pixels
/// </summary>
internal abstract class BufferTransform
{
	/// <summary>
	/// Transforms a single color
	/// </summary>
	protected abstract Color3 TransformColor(Color3 color);
	/// <summary>
	/// Transforms count pixels starting at offset
	/// </summary>
	public void TransformBuffer(int[] buffer, int offset, int count)
	{
		int index = offset;
		// No bounds check; offset plus count must stay within the buffer.
		while(count > 0) {
			Color3 color;
			color = new Color3();
			// Stored pixels are converted to host order before transforming and back afterwards.
			color.SetComponents(Color3.ToHostOrder(buffer[index]));
			buffer[index] = Color3.ToNetworkOrder(TransformColor(color).ToArgb());
			count--;
			index++;
		}
	}
}
