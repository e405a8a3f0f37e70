/*
 * Base for resolvers that turn DataReference inputs into a Tensor<T> through a
 * CalculationEngine<T> that a subclass sets. ResolveValue wraps its single input in a list and
 * defers to ResolveValues. That method checks the arguments and lets PrepareInputs visit each one,
 * by default through OnItem. It then hands ApplyOptions a pipeline built from the options and
 * calls whichever calculator interface the engine implements.
 */
using System;
using System.Collections.Generic;

internal abstract class IndicatorBase<T> : IGenericResolver<T>
    where T : struct
{
    private CalculationEngine<T> calculator;


    protected abstract void ApplyOptions(IFilterPipeline p0);


    private string key = string.Empty;


    protected IndicatorBase()
    {
    }


    [System.Runtime.CompilerServices.SpecialName]
    public string GetKey()
    {
        return key;
    }


    [System.Runtime.CompilerServices.SpecialName]
    public void SetKey(string d)
    {
        key = d;
    }


    protected CalculationEngine<T> GetCalculator()
    {
        return calculator;
    }


    protected void SetCalculator(CalculationEngine<T> d)
    {
        calculator = d;
    }


    public override string ToString()
    {
        return GetKey();
    }


    public Tensor<T> ResolveValue(DataReference param, ComputeOptions options)
    {
        return ResolveValues(new List<DataReference>() { param }, options);
    }


    public Tensor<T> ResolveValues(List<DataReference> args, ComputeOptions options)
    {
        CheckArguments(args);
        PrepareInputs(args);
        ApplyOptions(CreatePipeline(options));
        // A single-value calculator receives only args[0], while a list calculator receives the
        // whole list; an engine that is unset or implements neither interface falls through to the
        // ArgumentException.
        if (GetCalculator() is ICalculator<T> singleCalculator)
        {
            return singleCalculator.Calculate(args[0]);
        }

        if (GetCalculator() is IListCalculator<T> listCalculator)
        {
            return listCalculator.Calculate(args);
        }

        throw new ArgumentException(StringTable.cgza(1247126349) + GetKey());
    }


    protected virtual void OnItem(DataReference arg)
    {
    }


    protected virtual void PrepareInputs(List<DataReference> args)
    {
        args.ForEach(OnItemWrapper);
    }


    private void CheckArguments(List<DataReference> args)
    {
        if (args == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1247126295));
        }

        // An empty list passes only when the runtime type is exactly SingleDataSeries; subclasses
        // of it fail this exact type comparison.
        if (args.Count == 0 && GetType() != typeof(SingleDataSeries))
        {
            throw new ArgumentException(StringTable.cgza(1247126284));
        }

        // More than one argument is refused for a single-value calculator, since only args[0]
        // would reach it.
        if (args.Count > 1 && GetCalculator() is ICalculator<T>)
        {
            throw new ArgumentException(StringTable.cgza(1247126247) + GetKey() + StringTable.cgza(1247084107));
        }
    }


    private IFilterPipeline CreatePipeline(ComputeOptions options)
    {
        // Only ComputeOptions.Default is accepted, and it yields a new ShapeFactory3 on each call;
        // any other value throws.
        if (options == ComputeOptions.Default)
        {
            return new ShapeFactory3();
        }

        throw new ArgumentException(StringTable.cgza(1247126186));
    }


    private void OnItemWrapper(DataReference arg)
    {
        OnItem(arg);
    }
}
