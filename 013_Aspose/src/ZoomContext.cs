	/// <summary>
	/// Holds a size, an offset, a path buffer and a current frame filter. The buffer is made once
	/// with 1024 divided by the divisor as a float, so divisor 4 gives 256, and divisor 0 gives
	/// infinity rather than an exception. SwapFilter returns the previous filter; a non-null new
	/// filter replaces it and is marked dirty, while null leaves the current filter in place.
	/// </summary>
	internal sealed class ZoomContext{private int width;private int height;private int offsetX;private int offsetY;private FrameInfo filter;private readonly PathBuilder buffer;public ZoomContext(int divisor){    this.buffer=new PathBuilder(1024f/divisor);}public int GetWidth()            {                return width;}public void SetWidth(int value){width=value;}public int GetHeight()            {                return height;}public void SetHeight(int value){height=value;}public int GetOffsetX()            {                return offsetX;}public void SetOffsetX(int value){offsetX=value;}public int GetOffsetY()            {                return offsetY;}public void SetOffsetY(int value){offsetY=value;}public PathBuilder GetBuffer(){return this.buffer;}public FrameInfo GetFilter(){return this.filter;}public void SetFilter(FrameInfo value){this.filter=value;}public FrameInfo SwapFilter(FrameInfo value){FrameInfo previous=this.filter;if(value!=null) {this.filter=value;this.filter.SetDirty(true);}return previous;}}
