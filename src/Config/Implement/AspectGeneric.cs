/*
 * Advise with no behavior of its own. Each IAdvise callback forwards its arguments to the matching
 * delegate on the shared AspectGenericAction of the same class and pointcut, or does nothing when
 * no delegate was added. The action object is taken once, in the constructor. Its delegate fields
 * are read on every call, so handlers added later still run.
 */
using LordaRia.Aspect.Interface;
using LordaRia.Aspect.Interface.Args;

namespace LordaRia.Aspect.Config.Implement
{
    /// <summary>
    /// Classe base de uma implementação de aspecto.
    /// </summary>
    /// <typeparam name="TClass">Classe qual este pontcut tera acesso.</typeparam>
    /// <typeparam name="TPointcut">Pointcut ao qual esta implementação é aplicada.</typeparam>
    public class AspectGeneric<TClass, TPointcut> : IAdvise<TClass>
        where TClass : AOPContext
        where TPointcut : Pointcut
    {
        private AspectGenericAction<TClass, TPointcut> actions;
        public AspectGeneric()
        {
            // Null if no AspectGenericAction of this pair has been constructed yet.
            actions = AspectGenericAction<TClass, TPointcut>.InstanceAction;
        }


        public void OnConstructor(AdviseArgs<TClass> args)
        {
            if (actions._constructor != null)
                actions._constructor(args);
        }

        public void OnBefore(AdviseArgs<TClass> args)
        {
            if (actions._before != null)
                actions._before(args);
        }

        public void OnAfter(AdviseArgs<TClass> args)
        {
            if (actions._after != null)
                actions._after(args);
        }

        public AdviseExceptionReturn OnException(AdviseExceptionArg<TClass> args)
        {

            // The delegate may be multicast: all added handlers run, and the value returned by the
            // last one added decides. With none added, the exception is rethrown.
            if (actions._exception != null)
                return actions._exception(args);

            return AdviseExceptionReturn.Throw;
        }

        public void OnFinally(AdviseArgs<TClass> args)
        {
            if (actions._finally != null)
                actions._finally(args);
        }

        public void OnValidate(AdviseArgs<TClass> target)
        {
            if (actions._validate != null)
                actions._validate(target);
        }
    }
}
