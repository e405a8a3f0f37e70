/*
 * Turns weighted GroupedValue nodes into a squarified tree map. BuildTree gives a flat list
 * ordered by qtb() descending, while BuildHierarchy nests nodes by following each value's
 * GetParent chain and stores the deepest chain in LevelCount. Allocate sizes the top nodes to
 * TotalWidth by TotalHeight and places them strip by strip, and AllocateNested repeats that inside
 * each top node's rectangle. The layout methods share remainingWidth, remainingHeight, offsetX and
 * offsetY as running state, so set the totals first and do not interleave calls.
 */
using System.Collections;

internal sealed class TreeMapLayout {
	/// <summary>
	/// Stays 1 until BuildHierarchy runs, so AllocateNested otherwise stops right after Allocate.
	/// </summary>
	internal int LevelCount = 1;
	public int TotalWidth()
	{
		return this.totalWidth;
	}
	public void SetTotalWidth(int value)
	{
		this.totalWidth = value;
	}
	public int TotalHeight()
	{
		return this.totalHeight;
	}
	public void SetTotalHeight(int value)
	{
		this.totalHeight = value;
	}
	internal ArrayList RootNodes()
	{
		return this.rootNodes;
	}
	/// <summary>
	/// Inserts each new node after the last one whose qtb() is not smaller, keeping the list
	/// descending with ties in arrival order: given 5, 3, a 4 goes at index 1 and a 6 at index 0.
	/// </summary>
	public ArrayList BuildTree(IItemCollection items)
	{
		this.rootNodes = new ArrayList();
		GroupedValue node;
		for (int i = 0; i < items.Count; i++)
		{
			RenderStateBase state = items[i];
			node = new GroupedValue();
			node.qsz(i);
			node.qsz(state.GetOpacity().ToString());
			node.qsz(state.GetOpacity());
			if (this.rootNodes.Count == 0)
			{
				this.rootNodes.Add(node);
			}
			else
			{
				for (int j = this.rootNodes.Count - 1; j >= 0; j--)
				{
					GroupedValue existing = (GroupedValue)this.rootNodes[j];
					if (node.qtb() <= existing.qtb())
					{
						if (j == this.rootNodes.Count - 1)
						{
							this.rootNodes.Add(node);
							break;
						}
						this.rootNodes.Insert(j + 1, node);
						break;
					}
					else if (j == 0)
					{
						this.rootNodes.Insert(0, node);
					}
				}
			}
		}
		return this.rootNodes;
	}
	public ArrayList BuildHierarchy(ArrayList values, IItemCollection items)
	{
		int maxDepth = 1;
		this.rootNodes = new ArrayList();
		GroupedValue lastTop = null;
		for (int i = 0; i < items.Count; i++)
		{
			RenderStateBase state = items[i];
			ValueHolderBase leaf = (ValueHolderBase)values[i];
			ValueHolderBase ancestor = leaf.GetParent();
			if (ancestor != null)
			{
				// The leaf is pushed first, so popping walks from the topmost ancestor down while
				// depth counts from the chain length toward 1.
				Stack stack = new Stack();
				stack.Push(leaf);
				stack.Push(ancestor);
				int depth = 2;
				while (ancestor.GetParent() != null)
				{
					ancestor = ancestor.GetParent();
					stack.Push(ancestor);
					depth++;
				}
				if (depth > maxDepth)
				{
					maxDepth = depth;
				}
				ArrayList level = this.rootNodes;
				while (stack.Count > 0)
				{
					ValueHolderBase current = (ValueHolderBase)stack.Pop();
					GroupedValue node;
					// Only depth maxDepth and depth 1 get nodes: middle ancestors are passed over,
					// and in a chain shorter than the deepest so far every ancestor is, so its
					// leaf lands in the root list.
					if (depth < maxDepth && depth > 1)
					{
						depth--;
					}
					else
					{
						node = null;
						// A top ancestor is reused only if its value string matches the most
						// recent top node, so parents A, A, B, A give three top nodes.
						if (depth == maxDepth && lastTop != null && lastTop.qta() == current.GetValue().ToString())
						{
							node = lastTop;
						}
						if (node == null || current == leaf)
						{
							node = new GroupedValue();
							node.qsw = current;
							node.qsz(current.GetValue().ToString());
							node.qsy = depth;
							if (depth < maxDepth)
							{
								node.qsv = lastTop;
							}
							if (leaf == current)
							{
								node.qsz(i);
								node.qsz(state.GetOpacity());
							}
							else
							{
								node.qsz(level.Count);
							}
							level.Add(node);
							if (depth == maxDepth)
							{
								lastTop = node;
							}
						}
						if (node.qsx == null)
						{
							node.qsx = new ArrayList();
						}
						level = node.qsx;
						depth--;
					}
				}
			}
			else
			{
				// A parentless item whose value string equals the last top node's adds nothing.
				GroupedValue leafNode = null;
				if (lastTop == null || lastTop.qta() != leaf.GetValue().ToString())
				{
					leafNode = new GroupedValue();
					leafNode.qsz(i);
					leafNode.qsw = leaf;
					leafNode.qsz(leaf.GetValue().ToString());
					leafNode.qsz(state.GetOpacity());
					leafNode.qsy = 1;
					this.rootNodes.Add(leafNode);
				}
			}
		}
		this.LevelCount = maxDepth;
		return this.rootNodes;
	}
	public ArrayList Allocate(ArrayList nodes)
	{
		// offsetX and offsetY are not reset here; they start at 0 on a new instance and carry over
		// from any earlier layout.
		this.remainingWidth = (double)this.totalWidth;
		this.remainingHeight = (double)this.totalHeight;
		double totalWeight = 0.0;
		nodes.Sort(new TreeMapLayout.DescendingWeightComparer());
		for (int i = 0; i < nodes.Count; i++)
		{
			GroupedValue node = (GroupedValue)nodes[i];
			if (node.qtb() > 0.0)
			{
				totalWeight += node.qtb();
			}
		}
		// Scaled areas total one hundredth of the canvas: 400 by 300 with weights 6, 3, 1 gives
		// scale 120000 / 10 / 100 = 120 and values 720, 360, 120. With no positive weight, visible
		// stays empty and nothing is placed.
		double scale = (double)this.totalWidth * (double)this.totalHeight / totalWeight / 100.0;
		ArrayList visible = new ArrayList();
		for (int j = 0; j < nodes.Count; j++)
		{
			GroupedValue node = (GroupedValue)nodes[j];
			node.qtg(scale * node.qtb());
			if (node.qtb() > 0.0)
			{
				visible.Add(node);
			}
		}
		int rowStart = 0;
		int rowEnd = 0;
		double lastRatio = 999.0;
		// When the free area is wider than tall, a strip takes the full remaining height and
		// closing it moves offsetX by its width; otherwise it spans the remaining width and
		// closing it moves offsetY.
		bool columnMode = this.IsWider(this.remainingWidth, this.remainingHeight);
		while (rowEnd != visible.Count)
		{
			double ratio = this.LayoutRow(visible, rowStart, rowEnd, columnMode);
			// Adding item rowEnd is rejected when its ratio exceeds the last accepted one or falls
			// below 1, so the strip rowStart to rowEnd minus 1 is placed and a new one begins; a
			// strip's first item is always accepted because rowEnd equals rowStart then.
			if ((ratio > lastRatio || ratio < 1.0) && rowEnd > rowStart)
			{
				double dx = 0.0;
				double dy = 0.0;
				for (int m = rowStart; m < rowEnd; m++)
				{
					GroupedValue item = (GroupedValue)visible[m];
					item.qta(this.offsetX + dx);
					item.qtb(this.offsetY + dy);
					if (columnMode)
					{
						dy += item.qtf();
					}
					else
					{
						dx += item.qte();
					}
				}
				GroupedValue first = (GroupedValue)visible[rowStart];
				if (columnMode)
				{
					this.offsetX += first.qte();
				}
				else
				{
					this.offsetY += first.qtf();
				}
				this.remainingWidth = (double)this.totalWidth - this.offsetX;
				this.remainingHeight = (double)this.totalHeight - this.offsetY;
				columnMode = this.IsWider(this.remainingWidth, this.remainingHeight);
				rowStart = rowEnd;
				rowEnd = rowStart;
				lastRatio = 999.0;
			}
			else
			{
				for (int n = rowStart; n <= rowEnd; n++)
				{
					GroupedValue item = (GroupedValue)visible[n];
					item.qtc(item.qtg());
					item.qtd(item.qth());
				}
				lastRatio = ratio;
				rowEnd++;
			}
		}
		// The last strip is never closed inside the loop, so it is placed here without moving the
		// offsets.
		double tailX = 0.0;
		double tailY = 0.0;
		for (int k = rowStart; k < rowEnd; k++)
		{
			GroupedValue item = (GroupedValue)visible[k];
			item.qta(this.offsetX + tailX);
			item.qtb(this.offsetY + tailY);
			if (columnMode)
			{
				tailY += item.qtf();
			}
			else
			{
				tailX += item.qte();
			}
		}
		return nodes;
	}
	private void ScaleArea(GroupedValue node, double scale)
	{
		node.qtg(scale * node.qtb());
		if (node.qsx != null)
		{
			foreach (GroupedValue child in node.qsx)
			{
				this.ScaleArea(child, scale);
			}
		}
	}
	/// <summary>
	/// Lays out only the direct children of each top node, inside that node's rectangle, with the
	/// same strip rules as Allocate.
	/// </summary>
	public ArrayList AllocateNested(ArrayList nodes)
	{
		nodes = this.Allocate(nodes);
		if (this.LevelCount < 2)
		{
			return nodes;
		}
		for (int i = 0; i < nodes.Count; i++)
		{
			GroupedValue parent = (GroupedValue)nodes[i];
			if (parent.qsx != null && parent.qsx.Count != 0)
			{
				// Sorting a copy leaves the parent's own child order untouched.
				ArrayList children = new ArrayList(parent.qsx);
				children.Sort(new TreeMapLayout.DescendingWeightComparer());
				this.remainingWidth = parent.qte();
				this.remainingHeight = parent.qtf();
				double scale = 0.0;
				double totalWeight = 0.0;
				this.offsetX = parent.qtc();
				this.offsetY = parent.qtd();
				// Walking backward lets RemoveAt drop non-positive children without skipping any.
				for (int j = children.Count - 1; j >= 0; j--)
				{
					GroupedValue child = (GroupedValue)children[j];
					if (child.qtb() > 0.0)
					{
						totalWeight += child.qtb();
					}
					else
					{
						children.RemoveAt(j);
					}
				}
				scale = this.remainingWidth * this.remainingHeight / totalWeight / 100.0;
				for (int k = 0; k < children.Count; k++)
				{
					GroupedValue child = (GroupedValue)children[k];
					child.qtg(scale * child.qtb());
				}
				int rowStart = 0;
				int rowEnd = 0;
				double lastRatio = 999.0;
				bool columnMode = this.IsWider(this.remainingWidth, this.remainingHeight);
				while (rowEnd != children.Count)
				{
					double ratio = this.LayoutRow(children, rowStart, rowEnd, columnMode);
					if ((ratio > lastRatio || ratio < 1.0) && rowEnd > rowStart)
					{
						double dx = 0.0;
						double dy = 0.0;
						for (int m = rowStart; m < rowEnd; m++)
						{
							GroupedValue item = (GroupedValue)children[m];
							item.qta(this.offsetX + dx);
							item.qtb(this.offsetY + dy);
							if (columnMode)
							{
								dy += item.qtf();
							}
							else
							{
								dx += item.qte();
							}
						}
						GroupedValue first = (GroupedValue)children[rowStart];
						if (columnMode)
						{
							this.offsetX += first.qte();
						}
						else
						{
							this.offsetY += first.qtf();
						}
						// Remaining space is measured from the parent's rectangle.
						this.remainingWidth = parent.qtc() + parent.qte() - this.offsetX;
						this.remainingHeight = parent.qtd() + parent.qtf() - this.offsetY;
						columnMode = this.IsWider(this.remainingWidth, this.remainingHeight);
						rowStart = rowEnd;
						rowEnd = rowStart;
						lastRatio = 999.0;
					}
					else
					{
						for (int n = rowStart; n <= rowEnd; n++)
						{
							GroupedValue item = (GroupedValue)children[n];
							item.qtc(item.qtg());
							item.qtd(item.qth());
						}
						lastRatio = ratio;
						rowEnd++;
					}
				}
				double tailX = 0.0;
				double tailY = 0.0;
				for (int p = rowStart; p < rowEnd; p++)
				{
					GroupedValue item = (GroupedValue)children[p];
					item.qta(this.offsetX + tailX);
					item.qtb(this.offsetY + tailY);
					if (columnMode)
					{
						tailY += item.qtf();
					}
					else
					{
						tailX += item.qte();
					}
				}
			}
		}
		return nodes;
	}
	/// <summary>
	/// Sums qti() over start to end inclusive and sizes each item within one strip: with remaining
	/// height 200 in column mode, values 30 and 10 give width 40 / 200 times 100 = 20 and heights
	/// 150 and 50.
	/// </summary>
	private double LayoutRow(ArrayList items, int start, int end, bool columnMode)
	{
		double area = 0.0;
		for (int i = start; i <= end; i++)
		{
			GroupedValue item = (GroupedValue)items[i];
			area += item.qti();
		}
		double width;
		double height;
		if (columnMode)
		{
			width = area / this.remainingHeight * 100.0;
			height = this.remainingHeight;
		}
		else
		{
			height = area / this.remainingWidth * 100.0;
			width = this.remainingWidth;
		}
		double result = 0.0;
		for (int j = start; j <= end; j++)
		{
			GroupedValue item = (GroupedValue)items[j];
			if (columnMode)
			{
				item.qte(width);
				item.qtf(height * (item.qti() / area));
			}
			else
			{
				item.qte(width * (item.qti() / area));
				item.qtf(height);
			}
			// result is overwritten on each pass, so the returned ratio is that of the last item
			// in the range.
			result = System.Math.Max(item.qth() / item.qtg(), item.qtg() / item.qth());
		}
		return result;
	}
	private bool IsWider(double width, double height)
	{
		return width > height;
	}
	private int totalWidth;
	private int totalHeight;
	private double remainingWidth;
	private double remainingHeight;
	private double offsetX;
	private double offsetY;
	private ArrayList rootNodes;
	/// <summary>
	/// Puts the node with the larger qtb() first; any other pair returns 1.
	/// </summary>
	private sealed class DescendingWeightComparer : IComparer {
		public int Compare(object x, object y)
		{
			GroupedValue first = (GroupedValue)x;
			GroupedValue second = (GroupedValue)y;
			if (first.qtb() - second.qtb() > 0.0)
			{
				return -1;
			}
			return 1;
		}
	}
}
