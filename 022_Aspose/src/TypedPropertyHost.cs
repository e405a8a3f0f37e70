/*
 * Registers four PropertyDescriptor entries in items. Each entry pairs a getter and a setter with
 * a value type and two names from StringTable.szd. The value types are qt, DoubleListRegistry,
 * List<double>, and a list of child TypedPropertyHost instances, so hosts can nest.
 */
using System;
using System.Collections.Generic;

internal sealed partial class TypedPropertyHost : ResourceContainer
{
	public TypedPropertyHost()
	{
		// This first entry uses afdr as getter and ryk as setter; each later entry uses one method
		// name for both.
		this.items.Add(new PropertyDescriptor(new PropertyGetter<object>(this.afdr), new Action<object>(this.ryk), typeof(qt), new string[]
		{
			StringTable.szd(1625626728),
			StringTable.szd(1625626712)
		}));
		this.items.Add(new PropertyDescriptor(new PropertyGetter<object>(this.ryl), new Action<object>(this.ryl), typeof(DoubleListRegistry), new string[]
		{
			StringTable.szd(1625626705),
			StringTable.szd(1625566840)
		}));
		this.items.Add(new PropertyDescriptor(new PropertyGetter<object>(this.rym), new Action<object>(this.rym), typeof(List<double>), new string[]
		{
			StringTable.szd(1625570644),
			StringTable.szd(1625566215)
		}));
		this.items.Add(new PropertyDescriptor(new PropertyGetter<object>(this.ryn), new Action<object>(this.ryn), typeof(List<TypedPropertyHost>), new string[]
		{
			StringTable.szd(1625626689),
			StringTable.szd(1625626929)
		}));
	}

	private qt firstValue;

	private DoubleListRegistry registry;

	private List<double> values;

	private List<TypedPropertyHost> children;
}
