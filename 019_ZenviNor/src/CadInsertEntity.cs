using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Represents an insert entity that keeps its insertion point and block record.
/// </summary>
internal sealed class CadInsertEntity : ValueNode
{
	private float _insertionX;

	private float _insertionY;

	private float _insertionZ;

	private LinkedItem2 _blockRecord;

	/// <summary>
	/// Gets x-coordinate of insertion point.
	/// </summary>
	public float GetInsertionX()
	{
		return _insertionX;
	}

	/// <summary>
	/// Sets x-coordinate of insertion point.
	/// </summary>
	/// <param name="value">x-coordinate of insertion point.</param>
	public void SetInsertionX(float value)
	{
		_insertionX = value;
	}

	/// <summary>
	/// Gets y-coordinate of insertion point.
	/// </summary>
	public float GetInsertionY()
	{
		return _insertionY;
	}

	/// <summary>
	/// Sets y-coordinate of insertion point.
	/// </summary>
	/// <param name="value">Y-coordinate of insertion point.</param>
	public void SetInsertionY(float value)
	{
		_insertionY = value;
	}

	/// <summary>
	/// Gets z-coordinate of insertion point.
	/// </summary>
	public float GetInsertionZ()
	{
		return _insertionZ;
	}

	/// <summary>
	/// Sets z-coordinate of insertion point.
	/// </summary>
	/// <param name="value">Z-coordinate of insertion point.</param>
	public void SetInsertionZ(float value)
	{
		_insertionZ = value;
	}

	public override string GetTypeName()
	{
		return ResourceStrings2.GetString(-923331272);
	}

	public override void Initialize(string name, List<int> intValues, List<float> floatValues, List<string> stringValues)
	{
		base.Initialize(name, intValues, floatValues, stringValues);
		// The first three float values are taken as X, Y and Z, so fewer than three entries throw
		// ArgumentOutOfRangeException.
		_insertionX = floatValues[0];
		_insertionY = floatValues[1];
		_insertionZ = floatValues[2];
	}

	public override void OnInsert(CadInsertObject insertObject)
	{
		base.OnInsert(insertObject);
		// The insert's point is added to the current point rather than replacing it, so calling
		// this twice offsets twice; for example, 1 plus an insertion X of 10 gives 11, and a
		// second call gives 21.
		SetInsertionX(GetInsertionX() + (float)insertObject.InsertionPoint.X);
		SetInsertionY(GetInsertionY() + (float)insertObject.InsertionPoint.Y);
		SetInsertionZ(GetInsertionZ() + (float)insertObject.InsertionPoint.Z);
	}

	public override bool Equals(object obj)
	{
		if (!base.Equals(obj))
		{
			return false;
		}
		CadInsertEntity other = obj as CadInsertEntity;
		if (other == null)
		{
			return false;
		}
		// Floats are compared exactly, so points that differ only by rounding are unequal, while
		// the hash comes from the base alone and stays consistent because equal objects already
		// pass the base check.
		return _insertionX == other._insertionX && _insertionY == other._insertionY && _insertionZ == other._insertionZ;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	/// <summary>
	/// Gets the block record.
	/// </summary>
	public LinkedItem2 GetBlockRecord()
	{
		return _blockRecord;
	}

	/// <summary>
	/// Sets the block record.
	/// </summary>
	/// <param name="value">The block record.</param>
	public void SetBlockRecord(LinkedItem2 value)
	{
		_blockRecord = value;
	}
}
