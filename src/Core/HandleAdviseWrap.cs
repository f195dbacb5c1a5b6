/*
 * Binds one class, pointcut and advise type into the object that AOP registers. As IInterceptor it
 * turns a new instance into a proxy through AspectProxy. As IProxy it passes each advice call to
 * the static HandleAdvise of its advise and class types. One wrap per pair lives in AOP's tables,
 * so all instances and calls of that pair share it.
 */
using System;
using LordaRia.Aspect.Interface.Args;
using LordaRia.Aspect.Core.Abstract;
using LordaRia.Aspect.Interface;

namespace LordaRia.Aspect.Core
{
    class HandleAdviseWrap<TClass, TPointcut, TAdvise> : IInterceptor, IProxy<TClass>
        where TAdvise : IAdvise<TClass>, new()
        where TClass : AOPContext
        where TPointcut : Pointcut
    {
        internal TAdvise Advise;
        internal HandleAdviseWrap()
        {
            // The advise object comes from HandleAdvise's RegisterAspect, not from a new TAdvise()
            // made here.
            Advise = HandleAdvise<TAdvise, TClass>.RegisterAspect<TAdvise>();
        }

        /// <summary>
        /// These two types form AOP's registration keys, and ClassType alone keys the interceptor
        /// table.
        /// </summary>
        public Type ClassType
        {
            get { return typeof(TClass); }
        }

        public Type PointcutType
        {
            get { return typeof(TPointcut); }
        }

        // The wrap is shared by every call of its pair: each thread keeps its own chain link and
        // pointcut, so a call on another thread can't change them under this one.
        readonly System.Threading.ThreadLocal<IProxy<TClass>> _nextProxy = new System.Threading.ThreadLocal<IProxy<TClass>>();
        readonly System.Threading.ThreadLocal<object> _pointcut = new System.Threading.ThreadLocal<object>();

        public IProxy<TClass> NextProxy { get { return _nextProxy.Value; } set { _nextProxy.Value = value; } }
        public object Pointcut { get { return _pointcut.Value; } set { _pointcut.Value = value; } }

        public T Intercept<T>(Type type, T instance)
        {
            // Casts through object because T and TClass are unrelated type parameters; an instance
            // that is not a TClass throws InvalidCastException.
            return (T)(Object)AspectProxy<TClass, TPointcut, TAdvise>.Intercept(type, (TClass)(Object)instance);
        }


        /// <summary>
        /// Dispatch is static per advise and class types, not per wrap instance.
        /// </summary>
        public void ProxyOnBefore(AdviseArgs<TClass> args)
        {
            HandleAdvise<TAdvise, TClass>.OnBefore(args);
        }

        public void ProxyOnAfter(AdviseArgs<TClass> args)
        {
            HandleAdvise<TAdvise, TClass>.OnAfter(args);
        }

        public AdviseExceptionReturn ProxyOnException(AdviseExceptionArg<TClass> args)
        {
            return HandleAdvise<TAdvise, TClass>.OnException(args);
        }

        public void ProxyOnFinally(AdviseArgs<TClass> args)
        {
            HandleAdvise<TAdvise, TClass>.OnFinally(args);
        }

        public void ProxyOnConstructor(AdviseArgs<TClass> args)
        {
            HandleAdvise<TAdvise, TClass>.OnConstructor(args);
        }

        /// <summary>
        /// Both get and set of AdviseReference throw NotSupportedException.
        /// </summary>
        public IAdvise<TClass> AdviseReference
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }
    }
}
