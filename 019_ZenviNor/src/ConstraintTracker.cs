/*
 * Filters a stream of mesh symbols before passing them to the base encoder, tracking a per-vertex
 * valence to predict Center or Right symbols. Each symbol is held back one call. When the
 * prediction made on the next call matches it, only a hit bit is kept instead of the symbol. The
 * mesh setup method must run before any symbols arrive, and the corner must be set for each
 * symbol. Restore flushes the held symbol, the split count and the prediction bits.
 */
using System.Collections.Generic;

internal sealed class ConstraintTracker : RasterLayerSet
{
	public ConstraintTracker()
	{
	}

	/// <summary>
	/// A valence below 0, set on a vertex by Split, gives Unknown; below 6 gives Right; otherwise
	/// Center. For example, 4 gives Right and 6 gives Center.
	/// </summary>
	private BufferState PredictSymbol(int vertex)
	{
		int valence = this.valences[vertex];
		if (valence < 0)
		{
			return BufferState.Unknown;
		}
		if (valence < 6)
		{
			return BufferState.Right;
		}
		return BufferState.Center;
	}

	public override void SetBrush(BufferState symbol)
	{
		this.symbolCount++;
		int next = this.topology.AdjustToMultipleOfThree(this.corner);
		int previous = this.topology.ComputeOffset(this.corner);
		BufferState? predicted = null;
		switch (symbol)
		{
		case BufferState.Center:
			// The prediction reads the next vertex's valence before this symbol decrements it.
			predicted = new BufferState?(this.PredictSymbol(this.topology.GetItemSize(next)));
			this.valences[this.topology.GetItemSize(next)]--;
			this.valences[this.topology.GetItemSize(previous)]--;
			break;
		case BufferState.Split:
			this.valences[this.topology.GetItemSize(next)]--;
			this.valences[this.topology.GetItemSize(previous)]--;
			// Marking the corner vertex -1 makes later predictions on it Unknown.
			this.valences[this.topology.GetItemSize(this.corner)] = -1;
			this.splitCount++;
			break;
		case BufferState.Hole:
		case BufferState.Start:
		case BufferState.Invalid:
			break;
		case BufferState.Left:
			this.valences[this.topology.GetItemSize(this.corner)]--;
			this.valences[this.topology.GetItemSize(next)] -= 2;
			this.valences[this.topology.GetItemSize(previous)]--;
			break;
		case BufferState.Right:
			predicted = new BufferState?(this.PredictSymbol(this.topology.GetItemSize(next)));
			this.valences[this.topology.GetItemSize(this.corner)]--;
			this.valences[this.topology.GetItemSize(next)]--;
			this.valences[this.topology.GetItemSize(previous)] -= 2;
			break;
		case BufferState.End:
			this.valences[this.topology.GetItemSize(this.corner)] -= 2;
			this.valences[this.topology.GetItemSize(next)] -= 2;
			this.valences[this.topology.GetItemSize(previous)] -= 2;
			break;
		}
		bool flag = true;
		if (predicted != null && this.lastSymbol != null)
		{
			BufferState? current = predicted;
			BufferState? last = this.lastSymbol;
			// A hit records true and keeps the held symbol from reaching the base encoder.
			if (current.GetValueOrDefault() == last.GetValueOrDefault() && (current != null & last != null))
			{
				this.predictions.Add(true);
				flag = false;
			}
			else
			{
				this.predictions.Add(false);
			}
		}
		if (flag && this.lastSymbol != null)
		{
			base.SetBrush(this.lastSymbol.Value);
		}
		this.lastSymbol = new BufferState?(symbol);
	}

	public override void __n9c4a279d6a4e26bd851eefee(int value)
	{
		this.corner = value;
	}

	public override void Restore()
	{
		if (this.lastSymbol != null)
		{
			base.SetBrush(this.lastSymbol.Value);
		}
		base.Restore();
		this.GetIndexBuffer().ekzt(this.splitCount);
		RangeEncoder3 encoder = new RangeEncoder3();
		encoder.Begin();
		// Bits are encoded from the last one recorded back to the first.
		for (int i = this.predictions.Count - 1; i >= 0; i--)
		{
			encoder.__n88ff4241014413acf59fdabd(this.predictions[i]);
		}
		encoder.Draw(this.GetIndexBuffer());
	}

	public override void __neab031d710dcd6325c968cd7(sgo mesh)
	{
		base.__neab031d710dcd6325c968cd7(mesh);
		this.topology = mesh.__n0f114097feebe3755fb68b42();
		// Valences are resized to the topology capacity, then seeded with each vertex's cycle
		// count.
		this.valences.bwwm(this.topology.GetCapacity(), 0);
		for (int i = 0; i < this.valences.bwwa(); i++)
		{
			this.valences[i] = this.topology.CountCycle(i);
		}
	}

	public override int GetDepth()
	{
		return this.symbolCount;
	}

	private TriangleMeshTopology topology;

	private IntStack valences = new IntStack();

	private List<bool> predictions = new List<bool>();

	private BufferState? lastSymbol;

	private int splitCount;

	private int corner;

	private int symbolCount;
}
