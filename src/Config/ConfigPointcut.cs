using LordaRia.Aspect.Config.Implement;
using LordaRia.Aspect.Core;
using LordaRia.Aspect.Interface;

namespace LordaRia.Aspect.Config
{
    public class ConfigPointcut<TClass>
                where TClass : AOPContext
    {
        internal ConfigPointcut()
        { }


        /// <summary>
        /// Captura os eventos para aquele método indicado
        /// </summary>
        /// <typeparam name="TPointcut"></typeparam>
        /// <returns></returns>
        public ConfigAdvise<TClass, TPointcut> MethodWithPointcut<TPointcut>()
               where TPointcut : Pointcut
        {
            return new ConfigAdvise<TClass, TPointcut>();
        }

        /// <summary>
        /// Configura a classe que realiza os eventos aop
        /// </summary>
        /// <typeparam name="TPointcutAdvise"></typeparam>
        public void UseAspect<TPointcutAdvise>()
             where TPointcutAdvise : Pointcut, IAdvise<TClass>, new()
        {
            AOP.Add(new HandleAdviseWrap<TClass, TPointcutAdvise, TPointcutAdvise>());
        }

        /// <summary>
        /// Capturar todos os métodos que possua o atributo GenericPointcut
        /// </summary>
        public AspectGenericAction<TClass, GenericPointcut> Generic
        {
            // The action set already registered for this class, or a new one on the first read.
            get { return AspectGenericAction<TClass, GenericPointcut>.InstanceAction ?? new AspectGenericAction<TClass, GenericPointcut>(); }
        }

        /// <summary>
        /// capturar os eventos, com base no atributo(TPointcut) utilizado nos métodos.
        /// </summary>
        public AspectGenericAction<TClass, TPointcut> GenericMethodWithPointcut<TPointcut>()
              where TPointcut : Pointcut
        {
            return new AspectGenericAction<TClass, TPointcut>();
        }
    }
}
