/// <summary>
/// Holds a pair of values stored in a resource block
/// </summary>
[StringValue]
internal sealed class ValuePair5
{
	private PsdResourceBlock block;
	private double firstValue;
	private double secondValue;

	/// <summary>
	/// Gets the first value
	/// </summary>
	public double First()
	{
		return this.firstValue;
	}

	/// <summary>
	/// Sets the first value
	/// </summary>
	public void SetFirst(double value)
	{
		this.firstValue = value;
	}

	/// <summary>
	/// Gets the second value
	/// </summary>
	public double Second()
	{
		return this.secondValue;
	}

	/// <summary>
	/// Sets the second value
	/// </summary>
	public void SetSecond(double value)
	{
		this.secondValue = value;
	}

	/// <summary>
	/// Reads the value pair from the resource block
	/// </summary>
	/// <param name="block">The resource block.</param>
	/// <returns>The value pair.</returns>
	public static ValuePair5 FromNode(PsdResourceBlock block)
	{
		ValuePair5 result = new ValuePair5();
		for (int i = 0; i < block.GetChildren().Length; i++)
		{
			ContainerSegment child = block.GetChildren()[i];
			string name = child.GetHeader().GetString2();
			if (name == ResourceStrings2.GetString(-923675002))
			{
				if (child is ParameterRecord parameter)
				{
					result.SetFirst(parameter.GetWidth());
				}

				if (child is ScaleRecord scale)
				{
					result.SetFirst(scale.GetScale());
				}
			}
			else if (name == ResourceStrings2.GetString(-923792783))
			{
				if (child is ParameterRecord parameter)
				{
					result.SetSecond(parameter.GetWidth());
				}

				if (child is ScaleRecord scale)
				{
					result.SetSecond(scale.GetScale());
				}
			}
		}

		result.block = block;
		return result;
	}

	/// <summary>
	/// Writes the values back to the resource block
	/// </summary>
	internal void ApplyTo()
	{
		for (int i = 0; i < this.block.GetChildren().Length; i++)
		{
			ContainerSegment child = this.block.GetChildren()[i];
			string name = child.GetHeader().GetString2();
			if (name == ResourceStrings2.GetString(-923675002))
			{
				if (child is ParameterRecord parameter)
				{
					parameter.SetWidth(this.First());
				}

				if (child is ScaleRecord scale)
				{
					scale.SetScale(this.First());
				}
			}
			else if (name == ResourceStrings2.GetString(-923792783))
			{
				if (child is ParameterRecord parameter)
				{
					parameter.SetWidth(this.Second());
				}

				if (child is ScaleRecord scale)
				{
					scale.SetScale(this.Second());
				}
			}
		}
	}

	/// <summary>
	/// Creates a resource block holding the values
	/// </summary>
	internal ContainerSegment ToNode()
	{
		string name = ResourceStrings2.GetString(-923671244);
		return CreateNode(name, this.First(), this.Second(), false);
	}

	/// <summary>
	/// Creates a resource block holding the specified values
	/// </summary>
	/// <param name="name">Block name.</param>
	/// <param name="first">First value.</param>
	/// <param name="second">Second value.</param>
	/// <param name="useScale">Whether scale records are used instead of parameter records.</param>
	/// <returns>The resource block.</returns>
	public static PsdResourceBlock CreateNode(string name, double first, double second, bool useScale)
	{
		ContainerSegment[] children;
		if (useScale)
		{
			ContainerSegment[] records = new ContainerSegment[2];
			ScaleRecord firstRecord = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923675002)));
			firstRecord.SetScale(first);
			records[0] = firstRecord;
			ScaleRecord secondRecord = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923792783)));
			secondRecord.SetScale(second);
			records[1] = secondRecord;
			children = records;
		}
		else
		{
			ContainerSegment[] records = new ContainerSegment[2];
			ParameterRecord firstRecord = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923675002)));
			firstRecord.SetWidth(first);
			records[0] = firstRecord;
			ParameterRecord secondRecord = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923792783)));
			secondRecord.SetWidth(second);
			records[1] = secondRecord;
			children = records;
		}

		return new PsdResourceBlock(new CadName(name), new CadName(ResourceStrings2.GetString(-923792788)), ResourceStrings2.GetString(-923292694), children);
	}
}
