using System;

namespace LordaRia.Aspect.Interface.Args
{
    /// <summary>
    /// Holds a cast target and whether the check applies.
    /// </summary>
    public class Validate<T, TExceptionThrow> where TExceptionThrow : System.Exception, new()
    {
        private T _target;
        private bool _execElse;

        internal Validate(T target, bool exec)
        {
            _target = target;
            _execElse = exec;
        }
        /// <summary>
        /// digsconta sempre o cast
        /// </summary>
        /// <param name="validation"></param>
        public void IsTrue(Func<T, bool> validation)
        {
            // After it throws once, later checks on the same object do nothing.
            if (_execElse && !validation(_target))
            {
                _execElse = false;
                throw new TExceptionThrow();
            }
        }
    }
}
