using LordaRia.Aspect.Config.Implement;
using LordaRia.Aspect.Core;
using LordaRia.Aspect.Core.Abstract;
using LordaRia.Aspect.Interface;

namespace LordaRia.Aspect.Config
{
    /// <summary>
    /// Entry point of the fluent configuration that AOP.Joinpoint hands to the caller.
    /// </summary>
    public class Joinpoint
    {
        internal Joinpoint()
        {
        }

        /// <summary>
        /// Define a classe em que será interceptado os metodos
        /// </summary>
        public ConfigPointcut<TClass> ForClass<TClass>()
            where TClass : AOPContext
        {
            return new ConfigPointcut<TClass>();
        }

        /// <summary>
        /// Define o Aspecto utilizado na classe definida anteriormente.
        /// </summary>
        public ConfigAdvise<AOPContext, TPointcut> MethodWithPointcut<TPointcut>()
            where TPointcut : Pointcut
        {
            // This registers for AOPContext, the base of every interceptable class, rather than
            // for a specific class.
            return new ConfigAdvise<AOPContext, TPointcut>();
        }

        /// <summary>
        /// Define um Aspecto, utilizado como interceptador entre as chamadas.
        /// </summary>
        public void UseAspect<TPointcutAdvise>()
            where TPointcutAdvise : Pointcut, IAdvise<AOPContext>, new()
        {
            AOP.Add(new HandleAdviseWrap<AOPContext, TPointcutAdvise, TPointcutAdvise>());
        }

        Implement.AspectGenericAction<AOPContext, GenericPointcut> _generic;
        static object _lock = new object();
        /// <summary>
        /// Lazily takes the generic action set already registered for AOPContext, or builds it on
        /// the first read, and caches it on this Joinpoint.
        /// </summary>
        public AspectGenericAction<AOPContext, GenericPointcut> Generic
        {
            get
            {
                lock (_lock)
                {
                    if (_generic == null)
                        _generic = AspectGenericAction<AOPContext, GenericPointcut>.InstanceAction ?? new AspectGenericAction<AOPContext, GenericPointcut>();
                }
                return _generic;
            }
        }
    }
}
