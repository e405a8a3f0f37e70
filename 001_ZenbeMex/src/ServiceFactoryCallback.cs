/*
 * Delegate that creates a service object from an IServiceProvider and an argument array.
 */
using System;

internal delegate object ServiceFactoryCallback(IServiceProvider provider, object[] arguments);
