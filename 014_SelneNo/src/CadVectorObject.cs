using System.Collections.Generic;

internal sealed class CadVectorObject : CadValueBase
{
	private float posX;
	private float posY;
	private float posZ;
	public CadVectorObject()
	{
	}
	public float GetPosX() { return this.posX; }
	public void SetPosX(float value) { this.posX = value; }
	public float GetPosY() { return this.posY; }
	public void SetPosY(float value) { this.posY = value; }
	public float GetPosZ() { return this.posZ; }
	public void SetPosZ(float value) { this.posZ = value; }
	/// <summary>
	/// Gets the type identifier.
	/// </summary>
	/// <value>The type identifier.</value>
	public override string GetTypeKey() { return StringTable.GetString(1522664114); }
	/// <summary>
	/// Loads the specified values.
	/// </summary>
	/// <param name="name">The name.</param>
	/// <param name="path">The path.</param>
	/// <param name="rawValue">The raw value.</param>
	/// <param name="qualifiers">The qualifiers.</param>
	public override void Load(string name, List<int> path, List<float> rawValue, List<string> qualifiers)
	{
		base.Load(name, path, rawValue, qualifiers);

		this.posX = (float) rawValue[0];
		this.posY = (float) rawValue[1];
		this.posZ = (float) rawValue[2];
	}
	/// <summary>
	/// Offsets the position by the position of the specified insert.
	/// </summary>
	/// <param name="insert">The insert whose position is added.</param>
	public override void Write(InsertEntity insert)
	{
		base.Write(insert);

		SetPosX(this.GetPosX() + (float)insert.GetPosition().cdav());
		SetPosY(this.GetPosY() + (float)insert.GetPosition().cdax());
		SetPosZ(this.GetPosZ() + (float)insert.GetPosition().GetZ());
	}
	/// <summary>
	/// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
	/// </summary>
	/// <param name="obj">The object to compare with the current object.</param>
	/// <returns>
	/// <value>true</value> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <value>false</value>.
	/// </returns>
	public override bool Equals(object obj)
	{
		if (!base.Equals(obj))
			return false;
		CadVectorObject prop = obj as CadVectorObject;
		if (prop == null)
			return false;
		return this.posX == prop.posX && this.posY == prop.posY && this.posZ == prop.posZ;
	}
	/// <summary>
	/// Returns a hash code for this instance.
	/// </summary>
	/// <returns>
	/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
	/// </returns>
	public override int GetHashCode() => base.GetHashCode();
}
