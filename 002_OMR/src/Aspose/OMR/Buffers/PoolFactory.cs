using System.Buffers;

namespace Aspose.OMR.Buffers;

/// <summary>
/// Фабрика пулов для оптимизации повторных создаваемых объектов.
/// </summary>
public class PoolFactory
{
	internal readonly ArrayPool<byte> bytePool;
	internal readonly ArrayPool<int> intPool;
	internal readonly ArrayPool<long> longPool;

	/// <summary>
	/// Конструктор без параметра.
	/// </summary>
	public PoolFactory()
	{
		// Each pool is a new private instance rather than ArrayPool.Shared, so arrays rented
		// through one factory are not mixed with other factories or other code.
		bytePool = ArrayPool<byte>.Create();
		intPool = ArrayPool<int>.Create();
		longPool = ArrayPool<long>.Create();
	}
}
