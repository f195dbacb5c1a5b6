using System;

namespace LordaRia.Aspect.Interface.Args
{
    public class ForThisClassType<T>
    {
        private bool _execElse;
        private T _target;

        internal ForThisClassType(T target, bool execElse)
        {
            _target = target;
            // A null target never allows Else.
            _execElse = target != null ? execElse : false;
        }

        /// <summary>
        /// Call when a cast by the ForThisClassType fails
        /// </summary>
        /// <param name="action"></param>
        public void Else(Action<T> action)
        {
            if (_execElse)
                action(_target);
        }

        /// <summary>
        /// performs another load of the condition ForThisType
        /// </summary>
        /// <typeparam name="TDestino"></typeparam>
        /// <param name="action"></param>
        /// <returns></returns>
        public ForThisClassType<T> ForThisType<TDestino>(Action<TDestino> action) where TDestino : class
        {
            // Each further cast is tried only while no earlier one has matched; the first match
            // runs its action and shuts off the rest, Else included.
            if (_execElse)
            {
                var retorno = _target as TDestino;
                var execElse = retorno == null;

                if (!execElse)
                {
                    _execElse = false;
                    action(retorno);
                }
                else
                {
                    _execElse = true;
                }
            }
            return this;
        }

        /// <summary>
        /// Cria a validação, a validação sempre será referente ao cast.
        /// </summary>
        /// <typeparam name="TExceptionThrow"></typeparam>
        /// <returns></returns>
        public Validate<T, TExceptionThrow> Validate<TExceptionThrow>() where TExceptionThrow : System.Exception, new()
        {
            // The validation applies only while no cast has matched yet.
            return new Validate<T, TExceptionThrow>(_target, _execElse);
        }
    }
}
