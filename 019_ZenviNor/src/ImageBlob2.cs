/// <summary>
/// Pairs a color model with a pixel byte array and an enabled flag; Clone copies the byte array
/// into a new one.
/// </summary>
internal sealed class ImageBlob2
{
	internal ColorModel3 Info;

	internal byte[] Data;

	internal bool enabled;

	public ImageBlob2()
	{
		enabled = true;
	}

	/// <summary>
	/// This constructor leaves enabled at false; Clone sets it explicitly afterwards.
	/// </summary>
	public ImageBlob2(ColorModel3 info, byte[] data)
	{
		Info = info;
		Data = data;
	}

	public bool GetEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	public ColorModel3 GetInfo()
	{
		return Info;
	}

	public void SetInfo(ColorModel3 value)
	{
		Info = value;
	}

	public byte[] GetData()
	{
		return Data;
	}

	public void SetData(byte[] value)
	{
		Data = value;
	}

	public object Clone()
	{
		byte[] copy = null;
		if (Data != null)
		{
			copy = new byte[Data.Length];
			System.Array.Copy(Data, copy, Data.Length);
		}
		return new ImageBlob2(Info, copy)
		{
			enabled = enabled
		};
	}

	public override int GetHashCode()
	{
		int hash = 1;
		// Mixes the two hashes with multiplier 31; enabled plays no part in hashing or equality.
		return (31 * hash + (Info != null ? Info.GetHashCode() : 0)) * 31 + (Data != null ? Data.GetHashCode() : 0);
	}

	public override bool Equals(object obj)
	{
		if (this == obj)
		{
			return true;
		}
		if (obj == null)
		{
			return false;
		}
		if (GetType() != obj.GetType())
		{
			return false;
		}
		ImageBlob2 other = (ImageBlob2)obj;
		if (Info != other.Info)
		{
			return false;
		}
		// For arrays object.Equals compares references, not contents.
		if (!object.Equals(Data, other.Data))
		{
			return false;
		}
		return true;
	}
}
