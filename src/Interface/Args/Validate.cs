/*
 * Throws TExceptionThrow when the validation returns false, but only while the flag passed from
 * ForThisClassType is set.
 */
using System;

namespace LordaRia.Aspect.Interface.Args
{
    public class Validate<T, TExceptionThrow> where TExceptionThrow : System.Exception, new()
    {
        private T _target;
        private bool _exec;

        internal Validate(T target, bool exec)
        {
            _target = target;
            _exec = exec;
        }
        /// <summary>
        /// digsconta sempre o cast
        /// </summary>
        /// <param name="validation"></param>
        public void IsTrue(Func<T, bool> validation)
        {
            if (_exec && !validation(_target))
            {
                // Clearing the flag first means later IsTrue calls on this object run no
                // validation.
                _exec = false;
                throw new TExceptionThrow();
            }
        }
    }
}
