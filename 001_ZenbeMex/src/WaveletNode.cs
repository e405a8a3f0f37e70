/// <summary>
/// Quad-tree node that carries start and end coordinates along x and y for each entry. When the
/// source LayerNode reports ddrg, it maps those ranges into low and high bands on each axis. It
/// then recursively builds four children from the node's sub-nodes. The four input arrays are
/// stored by reference, and each child receives new arrays of length count.
/// </summary>
internal sealed class WaveletNode : QuadTreeNode
{
	public int[] offsetsA;
	public int[] offsetsB;
	public int[] offsetsC;
	public int[] offsetsD;

	public WaveletNode(LayerNode node, int[] startsX, int[] startsY, int[] endsX, int[] endsY, int count)
		: base(node.ddrp, node.ddrq, node.ddrr, node.ddrs)
	{
		offsetsA = startsX;
		offsetsB = startsY;
		offsetsC = endsX;
		offsetsD = endsY;
		// The parity of ddrn and ddro decides which band gets the extra +1 on starts and the extra
		// -1 on ends.
		if (node.ddrg)
		{
			isSplit = true;
			var xParity = node.ddrn % 2;
			var yParity = node.ddro % 2;
			var horizontal = node.ahbj();
			var vertical = node.ahbk();
			var hLowStart = horizontal.axhm();
			var hHighStart = horizontal.axho();
			var hLowEnd = horizontal.axhn();
			var hHighEnd = horizontal.axhp();
			var vLowStart = vertical.axhm();
			var vHighStart = vertical.axho();
			var vLowEnd = vertical.axhn();
			var vHighEnd = vertical.axhp();
			var lowStartX = new int[count];
			var lowStartY = new int[count];
			var lowEndX = new int[count];
			var lowEndY = new int[count];
			var highStartX = new int[count];
			var highStartY = new int[count];
			var highEndX = new int[count];
			var highEndY = new int[count];
			int i, xValue, yValue;
			// count must not exceed the length of any input array, or the indexing throws.
			for (i = count - 1; i >= 0; i--)
			{
				xValue = startsX[i];
				if (xParity == 0)
				{
					// Even origin, start 5, low offset 0, high offset 1: low start is (5 + 1 - 0)
					// / 2 = 3 and high start is (5 - 1) / 2 = 2. Integer division truncates toward
					// zero, so negative sums round up.
					lowStartX[i] = (xValue + 1 - hLowStart) / 2;
					highStartX[i] = (xValue - hHighStart) / 2;
				}
				else
				{
					lowStartX[i] = (xValue - hLowStart) / 2;
					highStartX[i] = (xValue + 1 - hHighStart) / 2;
				}
				yValue = startsY[i];
				if (yParity == 0)
				{
					lowStartY[i] = (yValue + 1 - vLowStart) / 2;
					highStartY[i] = (yValue - vHighStart) / 2;
				}
				else
				{
					lowStartY[i] = (yValue - vLowStart) / 2;
					highStartY[i] = (yValue + 1 - vHighStart) / 2;
				}
				xValue = endsX[i];
				if (xParity == 0)
				{
					lowEndX[i] = (xValue + hLowEnd) / 2;
					highEndX[i] = (xValue - 1 + hHighEnd) / 2;
				}
				else
				{
					lowEndX[i] = (xValue - 1 + hLowEnd) / 2;
					highEndX[i] = (xValue + hHighEnd) / 2;
				}
				yValue = endsY[i];
				if (yParity == 0)
				{
					lowEndY[i] = (yValue + vLowEnd) / 2;
					highEndY[i] = (yValue - 1 + vHighEnd) / 2;
				}
				else
				{
					lowEndY[i] = (yValue - 1 + vLowEnd) / 2;
					highEndY[i] = (yValue + vHighEnd) / 2;
				}
			}
			// Children pair the bands as built: ahbi gets high x and high y, ahbh gets low x and
			// high y, ahbg gets high x and low y, and ahbf gets low x and low y.
			bottomRight = new WaveletNode(node.ahbi(), highStartX, highStartY, highEndX, highEndY, count);
			topRight = new WaveletNode(node.ahbh(), lowStartX, highStartY, lowEndX, highEndY, count);
			bottomLeft = new WaveletNode(node.ahbg(), highStartX, lowStartY, highEndX, lowEndY, count);
			bpse = new WaveletNode(node.ahbf(), lowStartX, lowStartY, lowEndX, lowEndY, count);
		}
	}
}
