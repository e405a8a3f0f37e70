/*
 * Base class for stepper values at index 5. TryStep picks the candidate whose value matches the
 * given value after both are truncated to int.
 */
using System.Collections.Generic;

internal abstract class TypeResolver : StepperBase {
    internal override int GetIndex() {
        return 5;
    }

    private static IEnumerable<TypeResolver> GetCandidates() {
        // A new list of new instances is built on each call, so a returned candidate is never
        // shared between calls.
        return new List<TypeResolver> { new DefaultScale6(), new UnitFactor(), new ZeroBaseline() };
    }

    internal static TypeResolver CreateDefault() {
        return new ZeroBaseline();
    }

    internal override bool TryStep(int index, double value, out StepperBase result) {
        result = null;
        if (index != GetIndex()) {
            return false;
        }
        foreach (TypeResolver candidate in GetCandidates()) {
            // Both sides are truncated, so a value of 1.9 matches a candidate whose value
            // truncates to 1. The first match in list order wins.
            if ((int)value != (int)candidate.GetValue()) {
                continue;
            }
            result = candidate;
            return true;
        }
        return false;
    }
};
