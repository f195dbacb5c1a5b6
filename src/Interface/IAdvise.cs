/*
 * Callbacks an advise implements for class TClass; the value OnException returns decides whether
 * the exception is rethrown or suppressed.
 */
using LordaRia.Aspect.Interface.Args;

namespace LordaRia.Aspect.Interface
{
    public interface IAdvise<TClass>
    {
        void OnConstructor(AdviseArgs<TClass> args);
        void OnBefore(AdviseArgs<TClass> args);
        void OnAfter(AdviseArgs<TClass> args);
        AdviseExceptionReturn OnException(AdviseExceptionArg<TClass> args);
        void OnFinally(AdviseArgs<TClass> args);
        void OnValidate(AdviseArgs<TClass> args);
    }
}
