using System;

namespace ZenviNor
{
    /// <summary>
    /// Binds a record factory delegate to its arguments.
    /// </summary>
    internal sealed class DelegateInvoker2
	{
		/// <summary>
		/// The arguments passed to the factory.
		/// </summary>
		private readonly object[] arguments;

		/// <summary>
		/// The factory delegate.
		/// </summary>
		private readonly ArrayFactory factory;

		/// <summary>
		/// Initializes a new instance of the <see cref="DelegateInvoker2"/> class.
		/// </summary>
		/// <param name="a">The factory delegate.</param>
		/// <param name="b">B.</param>
		public DelegateInvoker2(ArrayFactory a, params object[] b)
		{
			// Neither value is checked; a null factory makes InvokeAndConvert return null, and the
			// array is kept as passed, not copied.
			factory = a;
			arguments = b;
		}

		/// <summary>
		/// Creates a callback that invokes the factory with the bound arguments.
		/// </summary>
		/// <returns>The callback.</returns>
		internal DelegateInvoker Bind()
		{
			DelegateInvoker2 this_ = this;
			// The callback carries the same argument array; InvokeAndConvert ignores its own
			// parameter and always uses the stored one.
			DelegateInvoker invoker = new DelegateInvoker(this_.InvokeAndConvert, this_.arguments);
			return invoker;
		}


		/// <summary>
		/// Invokes the factory and converts its records to memory blocks.
		/// </summary>
		/// <param name="a">The System.Object.</param>
		/// <returns>The converted blocks.</returns>
		internal MemoryBlock[] InvokeAndConvert(object[] a)
        {
            if (factory != null)
            {
                try
                {
                    var pointCollection = factory.Invoke(arguments);

                    // A null result from the factory passes through as null instead of an empty
                    // array.
                    if (pointCollection == null)
                        return null;

                    return Array.ConvertAll(pointCollection, point => new MemoryBlock(point.croi(), true));
                }
                catch (Exception ex)
                {
                    // Any failure, including one from the conversion, is rethrown as qyb with only
                    // the message kept; the original stack and type are lost.
                    throw new qyb(ResourceStrings2.GetString(-923558371) + ex.Message);
                }
            }
            return null;
        }
    }

}
