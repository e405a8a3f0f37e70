/*
 * Float filter contract that processes arrays with or without a predicate, interpolates between
 * two values, evaluates a single value, and reports the current, minimum, maximum and mean values.
 */
using System;

internal interface IFloatFilter {
    void Process(Single[] values, FloatArrayPredicate predicate);
    Boolean TryProcess(Single[] values);
    Single Interpolate(Single from, Single to);
    Single Evaluate(Single value);
    Single GetValue();
    Single GetMin();
    Single GetMax();
    Single GetMean();
}
