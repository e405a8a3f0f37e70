/*
 * Delegate that tests an array of Single values and returns a Boolean; IFloatFilter.Process and
 * IFilterRunner.Run take it as a parameter.
 */
using System;

internal delegate Boolean FloatArrayPredicate(Single[] values);
