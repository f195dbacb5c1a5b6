using System;
using System.Linq;
using System.Reflection;

namespace LordaRia.Aspect.Interface.Args
{
    /// <summary>
    /// Basic default arguments from AOP
    /// </summary>
    /// <typeparam name="TClass"></typeparam>
    public class AdviseArgs<TClass>
    {
        private object _pointCut;

        internal AdviseArgs(TClass target, MethodInfo metodo, object[] input, object result, object pointCut, NamespaceContexto[] contextos)
        {
            Target = target;
            Method = metodo;
            Input = input;
            Result = result;
            _pointCut = pointCut;
            Contextos = contextos;
        }

        /// <summary>
        /// Local where the method was Call
        /// </summary>
        internal NamespaceContexto[] Contextos { get; private set; }
        internal IAdvise<TClass> Advise { get; set; }

        /// <summary>
        /// Class where the method is being executed
        /// </summary>
        public TClass Target { get; private set; }

        /// <summary>
        ///Method to be execute
        /// </summary>
        public MethodInfo Method { get; private set; }

        /// <summary>
        /// Variables that are sent to the Method
        /// </summary>
        public object[] Input { get; private set; }

        /// <summary>
        /// Variables that are returned in the Method
        /// </summary>
        public object Result { get; protected set; }

        /// <summary>
        /// Enable access to properties that PointCut contains
        /// </summary>
        /// <typeparam name="TPointCut"></typeparam>
        /// <returns></returns>
        public TPointCut PointCut<TPointCut>() where TPointCut : Pointcut
        {
            // Null when the pointcut is not of the requested type.
            return _pointCut as TPointCut;
        }

        /// <summary>
        /// Performs a cast to the declared class type, it is possible to execute the proposed action. Also available a Else for otherwise.
        /// </summary>
        /// <typeparam name="TClassType">Destination class , Can be a Class or Interface</typeparam>
        /// <param name="action">Action to be run</param>
        /// <returns></returns>
        public ForThisClassType<TClass> ForThisType<TClassType>(Action<TClassType> action) where TClassType : class
        {
            // The action runs only when Target casts; otherwise the returned object lets Else run.
            var retorno = Target as TClassType;
            var execElse = retorno == null;
            if (!execElse)
                action(retorno);

            return new ForThisClassType<TClass>(Target, execElse);
        }

        /// <summary>
        /// Performs a cast to the declared class type, it is possible to execute the proposed action. Also available a Else for otherwise.
        /// </summary>
        /// <typeparam name="TClassType">Destination class , Can be a Class or Interface</typeparam>
        /// <returns></returns>
        public ForThisClassType<TClassType> ForThisType<TClassType>() where TClassType : class
        {
            var retorno = Target as TClassType;
            return new ForThisClassType<TClassType>(retorno, retorno != null);
        }

        /// <summary>
        /// For defined source method , it is possible to execute the target method, also available a Else for otherwise
        /// </summary>
        /// <typeparam name="TClassType">Destination class , Can be a Class or Interface</typeparam>
        /// <param name="methodName">Name of the method that is triggered at the source</param>
        /// <returns></returns>
        public AdviseArgsExec<TClassType> ForThisMethod<TClassType>(string methodName) where TClassType : class
        {
            var retorno = Target as TClassType;

            // Matches by name on the public methods of TClassType, any overload of that name.
            if (retorno != null && typeof(TClassType).GetMember(methodName).Contains(this.Method))
                return new AdviseArgsExec<TClassType>(retorno, true);

            return new AdviseArgsExec<TClassType>(retorno, false);
        }

        /// <summary>
        /// For Context source method , it is possible to execute the target method, also available a Else for otherwise
        /// </summary>
        /// <typeparam name="TClassType">Destination class , Can be a Class or Interface</typeparam>
        /// <param name="contexto">Namespace context where the method was called</param>
        /// <returns></returns>
        private AdviseArgsExec<TClassType> ForContext<TClassType>(NamespaceContexto contexto) where TClassType : class
        {
            var retorno = Target as TClassType;

            // True when any calling frame came from the given namespace.
            if (retorno != null && Contextos.Contains(contexto))
                return new AdviseArgsExec<TClassType>(retorno, true);


            return new AdviseArgsExec<TClassType>(retorno, false);
        }
    }
}
