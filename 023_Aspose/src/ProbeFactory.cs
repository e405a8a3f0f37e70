using System;

/// <summary>
/// Создает подходящую реализацию <see cref="T:L" />, проверяя ее работоспособность.
/// </summary>
internal static class ProbeFactory
{
	/// <summary>
	/// Создает новый экземпляр класса <see cref="T:L" />.
	/// </summary>
	/// <returns>Экземпляр <see cref="T:L" />.</returns>
	public static global::L Create() 
	{
		// The D implementation is used only when the secure buffer cannot be created or fails its
		// self-test.
		return global::ProbeFactory.TryCreateSecure() ?? new global::D();
	}
	
	private static global::L TryCreateSecure() 
	{
		global::L result;
		global::SecureTextBuffer buffer = null;
		try 
		{
			buffer = new global::SecureTextBuffer();
			if (!global::ProbeFactory.Verify(buffer)) 
			{
				buffer.Dispose();
				return null;
			}
			
			result = buffer;
		}
		catch (global::System.Exception exception) when (!global::ProbeFactory.IsCritical(exception)) 
		{
			buffer?.Dispose();
			result = null;
		}
		
		return result;
	}
	
	private static bool IsCritical(global::System.Exception exception) 
	{
		if (!(exception is global::System.Threading.ThreadAbortException)) 
		{
			return exception is global::System.Threading.ThreadInterruptedException;
		}
		
		return true;
	}
	
	/// <summary>
	/// Проверьте, что обратный вызов Get/Set рабочих функций памяти работает правильно (не возвращает назад случайные данные).
	/// </summary>
	/// <param name="store">Оболочка</param>
	/// <returns>Если все правильно – true, возвращается.</returns>
	private static bool Verify(global::L store) 
	{
		// The probe values cover zero, a middle value with the high bit set, and the maximum byte
		// value.
		byte[] expected = new byte[]{0, 130, 255};
		for (int i = 0; i < expected.Length; i++) 
		{
			byte value = expected[i];
			store.LiFv(i, ref value);
		}
		
		if (store.LiFd() != expected.Length) 
		{
			return false;
		}
		
		for (int i = 0; i < expected.Length; i++) 
		{
			byte actual;
			store.LiFd(i, out actual);
			if (actual != expected[i]) 
			{
				return false;
			}
		}
		
		// The first call is expected to clear the store, so the next count must read zero.
		store.LiFd();
		if (store.LiFd() != 0) 
		{
			return false;
		}
		
		return true;
	}
}
