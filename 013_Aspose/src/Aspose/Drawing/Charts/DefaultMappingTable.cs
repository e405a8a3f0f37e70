/*
 * Both constructors hand their arguments to FontTableWriter and then register two StringTable keys
 * in B as TableFieldType.Binary.
 */
using System.Collections.Generic;

namespace Aspose.Drawing.Charts;

internal class DefaultMappingTable: FontTableWriter
{
	public DefaultMappingTable(uint first, uint second, uint third): base(first, second, third)
	{
		this.InitializeTableTags();
	}
	public DefaultMappingTable(Dictionary<string, object> values): base(values)
	{
		this.InitializeTableTags();
	}
	protected void InitializeTableTags()
	{
		this.B.Add(StringTable.d(2013321099), TableFieldType.Binary);
		this.B.Add(StringTable.d(2013320802), TableFieldType.Binary);
	}
}
