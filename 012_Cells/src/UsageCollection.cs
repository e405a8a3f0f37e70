/*
 * Holds a replaceable list of ApiCallRecord items. The parameterless constructor starts it empty;
 * the other stores the passed list reference itself.
 */
using System.Collections.Generic;

internal sealed class UsageCollection
{
	private IList<ApiCallRecord> usages;

	public IList<ApiCallRecord> Usages
	{
		get
		{
			return this.usages;
		}
		set
		{
			this.usages = value;
		}
	}

	public UsageCollection()
	{
		this.Usages = new List<ApiCallRecord>();
	}

	public UsageCollection(List<ApiCallRecord> usages)
	{
		this.Usages = usages;
	}
}
