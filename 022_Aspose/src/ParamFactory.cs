/*
 * Delegate that produces a result from one typed argument plus any number of extra object
 * arguments.
 */
using System;

internal delegate TResult ParamFactory<T, TResult>(T arg, params Object[] args);
