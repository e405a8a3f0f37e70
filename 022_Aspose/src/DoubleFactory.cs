/*
 * Delegate that takes no arguments and produces a Double each time it is called.
 */
using System;

internal delegate Double DoubleFactory();
