/*
 * Holds a target and a flag from AdviseArgs.ForThisMethod. Execute runs its action only when the
 * flag is true and returns this so Else can follow, and Else runs only when the flag is false.
 */
using System;

namespace LordaRia.Aspect.Interface.Args
{
    /// <summary>
    /// Used to execute a cast ( Exec ).
    /// </summary>
    /// <typeparam name="T">Type to be executed</typeparam>
    public class AdviseArgsExec<T>
    {
        private T _target;
        private bool _exec;

        public AdviseArgsExec(T target, bool exec)
        {
            _target = target;
            _exec = exec;
        }

        public AdviseArgsExec<T> Execute(Action<T> action)
        {
            if (_exec && action != null)
                action(_target);

            return this;
        }

        public void Else(Action<T> action)
        {
            if (!_exec && action != null)
                action(_target);
        }
    }
}
