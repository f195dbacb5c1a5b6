/*
 * Collects lambdas for each advice kind of one class-and-pointcut pair and exposes them to
 * AspectGeneric through the static InstanceAction. Constructing it publishes the instance and
 * registers a HandleAdviseWrap whose advise is AspectGeneric, so the lambdas act as the advise for
 * that pair. The On methods return this for chaining.
 */
using System;
using LordaRia.Aspect.Interface;
using LordaRia.Aspect.Interface.Args;

namespace LordaRia.Aspect.Config.Implement
{
   public class AspectGenericAction<TClass, TPointcut>
        where TClass : AOPContext
        where TPointcut : Pointcut
    {
        internal Action<AdviseArgs<TClass>> _constructor;
        internal Action<AdviseArgs<TClass>> _before;
        internal Action<AdviseArgs<TClass>> _after;
        internal Action<AdviseArgs<TClass>> _finally;
        internal Action<AdviseArgs<TClass>> _validate;
        internal Func<AdviseExceptionArg<TClass>, AdviseExceptionReturn> _exception;
        /// <summary>
        /// Holds the last constructed instance for this generic pair. A second construction
        /// replaces it before Apply runs; Apply's new wrap then collides in Add with the pair
        /// already registered, so Add throws.
        /// </summary>
        internal static AspectGenericAction<TClass, TPointcut> InstanceAction;
        private static object lockObj = new object();

        internal AspectGenericAction()
        {
            // Set before Apply so that an AspectGeneric constructed while the wrap is built
            // already finds this instance.
            InstanceAction = this;
            Apply();
        }

        public AspectGenericAction<TClass, TPointcut> OnConstructor(Action<AdviseArgs<TClass>> action)
        {
            // += chains handlers: each call adds one more handler and none is removed.
            _constructor += action;
            return this;
        }

        public AspectGenericAction<TClass, TPointcut> OnBefore(Action<AdviseArgs<TClass>> action)
        {
            _before += action;
            return this;
        }

        public AspectGenericAction<TClass, TPointcut> OnAfter(Action<AdviseArgs<TClass>> action)
        {
            _after += action;
            return this;
        }

        public AspectGenericAction<TClass, TPointcut> OnException(Func<AdviseExceptionArg<TClass>, AdviseExceptionReturn> action)
        {
            _exception += action;
            return this;
        }

        public AspectGenericAction<TClass, TPointcut> OnFinally(Action<AdviseArgs<TClass>> action)
        {
            _finally += action;
            return this;
        }

        public AspectGenericAction<TClass, TPointcut> OnValidate(Action<AdviseArgs<TClass>> action)
        {
            // Assigns rather than chains, so a later call replaces the earlier validate action.
            _validate = action;
            return this;
        }
        
        private Core.HandleAdviseWrap<TClass, TPointcut, AspectGeneric<TClass, TPointcut>> wrap;

        void Apply()
        {
            lock (lockObj)
                if (wrap == null)
                {
                    wrap = new Core.HandleAdviseWrap<TClass, TPointcut, AspectGeneric<TClass, TPointcut>>();
                    // This exposes the advise object held by the wrap.
                    This = wrap.Advise;
                    AOP.Add(wrap);
                }
        }

        public AspectGeneric<TClass, TPointcut> This { get; private set; }
    }
}
