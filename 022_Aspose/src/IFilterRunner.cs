/*
 * Runs a float filter over an array of Single values, guided by a FloatArrayPredicate.
 */
using System;

internal interface IFilterRunner {
    void Run(Single[] values, FloatArrayPredicate predicate, IFloatFilter filter);
}
