/*
 * Wraps a dispatcher, a state object, a binder, an argument spec and an array of argument
 * attributes, and forwards calls to the dispatcher. Each Invoke overload passes this instance and
 * the stored state ahead of its own arguments to Act, and Dispatch passes two arguments to Alter,
 * so the dispatcher can read the binder, spec and attributes back through the getters.
 * Constructors chain down to the protected five-argument one. Overloads without an attribute array
 * use ArgumentAttribute.AllParts, and those given a Type build the spec with
 * BinderHelper.CreateSpec. Only the dispatcher can change after construction, through SetExecutor.
 */
using System;

internal class CallSiteBase
{
    /// <summary>
    /// Unlike the other fields this is not readonly, because SetExecutor replaces it; every Invoke
    /// and Dispatch reads it at call time, so a replacement affects all later calls.
    /// </summary>
    private Dispatcher mObjectFactory;
    private readonly object mState;
    private readonly Binder mSignature;
    private readonly ArgumentSpec mCreationHandlerOrigin;
    private readonly ArgumentAttribute[] mPart;

    /// <summary>
    /// Copies the five field references of another instance, so both share the same state object,
    /// spec and attribute array.
    /// </summary>
    protected CallSiteBase( CallSiteBase value )
        : this( value.mObjectFactory, value.mState, value.mSignature, value.mCreationHandlerOrigin, value.mPart )
    {
    }

    internal CallSiteBase(Dispatcher creationHandler, object state, Binder signature, object creationHandlerOrigin, Type requestedType )
        : this( creationHandler, state, signature, creationHandlerOrigin, requestedType, ArgumentAttribute.AllParts )
    {
    }

    internal CallSiteBase( Dispatcher creationHandler, object state, Binder signature, object creationHandlerOrigin, Type requestedType, ArgumentAttribute[] parts )
        : this( creationHandler, state, signature, BinderHelper.CreateSpec( requestedType, creationHandlerOrigin ), parts )
    {
    }

    internal CallSiteBase(Dispatcher creationHandler, object state, Binder signature, ArgumentSpec creationHandlerOrigin )
        : this( creationHandler, state, signature, creationHandlerOrigin, ArgumentAttribute.AllParts )
    {
    }

    protected CallSiteBase(Dispatcher creationHandler, object state, Binder signature, ArgumentSpec creationHandlerOrigin, ArgumentAttribute[] parts )
    {
        mObjectFactory = creationHandler;
        mState = state;
        mSignature = signature;
        mCreationHandlerOrigin = creationHandlerOrigin;
        mPart = parts;
    }

    internal object Invoke( object arg0 )
    {
        return mObjectFactory.Act( this, mState, arg0 );
    }

    internal object Invoke( object arg0, object arg1 )
    {
        return mObjectFactory.Act( this, mState, arg0, arg1 );
    }

    internal object Invoke( object arg0, object arg1, object arg2 )
    {
        return mObjectFactory.Act( this, mState, arg0, arg1, arg2 );
    }

    internal object Invoke( object arg0, object arg1, object arg2, object arg3 )
    {
        return mObjectFactory.Act( this, mState, arg0, arg1, arg2, arg3 );
    }

    internal object Invoke( object arg0, object arg1, object arg2, object arg3, object arg4 )
    {
        return mObjectFactory.Act( this, mState, arg0, arg1, arg2, arg3, arg4 );
    }

    internal object Invoke( object arg0, object arg1, object arg2, object arg3, object arg4, object arg5 )
    {
        return mObjectFactory.Act( this, mState, arg0, arg1, arg2, arg3, arg4, arg5 );
    }

    internal object Invoke( object arg0, object[] argv )
    {
        return mObjectFactory.Act( this, mState, arg0, argv );
    }

    internal void Dispatch( object arg0, object arg1 )
    {
        mObjectFactory.Alter( this, mState, arg0, arg1 );
    }

    [SortOrder( Provider = VersionLevel.Level3 )]
    internal int GetOverflowIndex( int arg0 )
    {
        // Returns -1 when the last attribute is not excessive; otherwise, with n attributes, an
        // index at or past n yields its distance past n - 1 and a smaller index yields 0. For n =
        // 3: index 4 gives 2, index 3 gives 1, index 1 gives 0.
        if (HasTrailingAttribute() == false)
            return -1;

        int argumentCount = GetArguments().Length;
        return ( (arg0 >= argumentCount) ? ( arg0 - argumentCount + 1 ) : (0) );
    }

    [SortOrder( Provider = VersionLevel.Level2 )]
    internal virtual bool IsOptional()
    {
        return false;
    }

    protected Dispatcher GetExecutor()
    {
        return mObjectFactory;
    }

    protected void SetExecutor( Dispatcher value )
    {
        mObjectFactory = value;
    }

    internal Binder GetBinder()
    {
        return mSignature;
    }

    internal ArgumentSpec GetBinderInfo()
    {
        return mCreationHandlerOrigin;
    }

    internal ArgumentAttribute[] GetArguments()
    {
        return mPart;
    }

    internal bool HasTrailingAttribute()
    {
        // An empty array gives false instead of indexing position -1; a null array throws on
        // Length.
        int argumentCount = mPart.Length;
        return ((argumentCount > 0) && mPart[argumentCount - 1].IsExcessive());
    }

    internal virtual bool IsExpanded()
    {
        return false;
    }

}
