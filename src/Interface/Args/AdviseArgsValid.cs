using System;

namespace LordaRia.Aspect.Interface.Args
{
    /// <summary>
    /// Valid the cast to a Type or Interface 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class AdviseArgsValid<T>
    {
        private T _target;
        private bool _exec;

        public AdviseArgsValid(T target, bool exec)
        {
            _target = target;
            _exec = exec;
        }

        /// <summary>
        /// Throws only when the cast succeeded and the check fails; TExceptionThrow is created
        /// through its parameterless constructor.
        /// </summary>
        public void ThrowIsFalse<TExceptionThrow>(Func<T, bool> validation) where TExceptionThrow : System.Exception, new()
        {
            if (_exec && !validation(_target))
                throw new TExceptionThrow();
        }
    }
}
