/*
 * Holds a curve record: an order fixed at construction, plus a count, weight, revision and closed
 * flag, and three fixed slots each for anchors, handles and samples. The constructor fills every
 * anchor and handle slot with the model's empty placeholders. The index-checked setters and
 * GetSample then work only within those three slots.
 */
using System.Numerics;
using System.Runtime.CompilerServices;

internal sealed class Curve2
{
	private readonly int order;

	private MeshCorner[] anchors;

	private TreeLink[] handles;

	private bool closed;

	private RoundedPoint2D[] samples;

	private int count;

	private double weight;

	private int revision;

	internal int GetOrder()
	{
		return order;
	}

	internal int GetCount()
	{
		return count;
	}

	private void SetCount(int a)
	{
		count = a;
	}

	internal double GetWeight()
	{
		return weight;
	}

	internal void SetWeight(double a)
	{
		weight = a;
	}

	internal int GetRevision()
	{
		return revision;
	}

	internal void SetRevision(int a)
	{
		revision = a;
	}

	internal Curve2(int a, int b)
	{
		// Order is readonly and also serves as the hash code, so curves of equal order share a
		// hash.
		order = a;
		SetCount(b);
		SetAnchors(new MeshCorner[3]);
		GetAnchors()[0].Neighbor = CadModel.GetEmptyCurve();
		GetAnchors()[1].Neighbor = CadModel.GetEmptyCurve();
		GetAnchors()[2].Neighbor = CadModel.GetEmptyCurve();
		SetSamples(new RoundedPoint2D[3]);
		SetHandles(new TreeLink[3]);
		GetHandles()[0].SetOwner(CadModel.GetEmptyNode());
		GetHandles()[1].SetOwner(CadModel.GetEmptyNode());
		GetHandles()[2].SetOwner(CadModel.GetEmptyNode());
	}

	internal MeshCorner[] GetAnchors()
	{
		return anchors;
	}

	private void SetAnchors(MeshCorner[] a)
	{
		anchors = a;
	}

	internal TreeLink[] GetHandles()
	{
		return handles;
	}

	private void SetHandles(TreeLink[] a)
	{
		handles = a;
	}

	internal bool IsClosed()
	{
		return closed;
	}

	internal void SetClosed(bool a)
	{
		closed = a;
	}

	internal RoundedPoint2D[] GetSamples()
	{
		return samples;
	}

	private void SetSamples(RoundedPoint2D[] a)
	{
		samples = a;
	}

	public override int GetHashCode()
	{
		return GetOrder();
	}

	internal void SetAnchor(int a, Curve2 b)
	{
		// Out-of-range indices and null curves are ignored without error, so the slot keeps its
		// previous neighbor, which starts as the empty curve; SetHandle below follows the same
		// rule.
		if (a < 3 && a >= 0 && b != null)
		{
			GetAnchors()[a].Neighbor = b;
		}
	}

	internal void SetHandle(int a, TreeNode6 b)
	{
		if (a < 3 && a >= 0 && b != null)
		{
			GetHandles()[a].SetOwner(b);
		}
	}

	internal RoundedPoint2D GetSample(int a)
	{
		// Valid indices run from 0 to Length-1; with the three samples made by the constructor, 3
		// or -1 throws.
		if (GetSamples().Length - 1 < a || a < 0)
		{
			throw new InvalidRegionException(ResourceStrings2.GetString(-923332547));
		}
		return GetSamples()[a];
	}
}
