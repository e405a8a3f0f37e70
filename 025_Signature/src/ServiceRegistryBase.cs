using System;
using System.Collections.Generic;

/// <summary>
/// Holds the shared service registry and its lock.
/// </summary>
internal class ServiceRegistryBase
{
	/// <summary>
	/// Static, so one registry is shared by every derived type. Dictionary is not safe for
	/// concurrent writes, so access must happen while holding SyncLock().
	/// </summary>
	private static Dictionary<Type, object> registry;
	private static object syncLock;

	/// <summary>
	/// Creates an instance.
	/// </summary>
	protected ServiceRegistryBase()
	{
	}

	/// <summary>
	/// Runs once before first use, so Registry() and SyncLock() never return null to derived types.
	/// </summary>
	static ServiceRegistryBase()
	{
		SetRegistry(new Dictionary<Type, object>());
		SetSyncLock(new object());
	}

	/// <summary>
	/// Gets the registry.
	/// </summary>
	/// <returns> The registry. </returns>
	protected static Dictionary<Type, object> Registry()
	{
		return registry;
	}

	/// <summary>
	/// Sets the registry.
	/// </summary>
	/// <param name="value"> The registry. </param>
	private static void SetRegistry(Dictionary<Type, object> value)
	{
		registry = value;
	}

	/// <summary>
	/// Gets the lock object.
	/// </summary>
	/// <returns> The lock object. </returns>
	protected static object SyncLock()
	{
		return syncLock;
	}

	/// <summary>
	/// Sets the lock object.
	/// </summary>
	/// <param name="value"> The lock object. </param>
	private static void SetSyncLock(object value)
	{
		syncLock = value;
	}
}
