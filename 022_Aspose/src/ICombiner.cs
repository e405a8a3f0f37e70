/*
 * Combines two Int32 values into one; IAttributeSetter and IEffectSettings both accept it.
 */
using System;

internal interface ICombiner {
    Int32 Combine(Int32 first, Int32 second);
}
