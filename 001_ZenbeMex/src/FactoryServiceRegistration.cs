/*
 * Registers a service built by a factory delegate; the second constructor closes over a constant
 * so that both forms expose the same one-argument factory.
 */
using System;

internal sealed class FactoryServiceRegistration : LCp
{
	public FactoryServiceRegistration(lCp lex, Type type, Func<IServiceProvider, object> factory)
		: base(lex)
	{
		dwx = factory;
		v = type;
	}

	public FactoryServiceRegistration(lCp lex, Type type, object constant, Func<IServiceProvider, object, object> factory)
		: base(lex)
	{
		// The constant is captured once, and every call to the factory passes that same object.
		dwx = (IServiceProvider k) => factory(k, constant);
		v = type;
	}

	public Func<IServiceProvider, object> GetFactory()
	{
		return dwx;
	}

	public override Type GetServiceType()
	{
		return v;
	}

	public override Type ImplementationType => null;

	public override jCp GetLifetime()
	{
		return c;
	}
}
