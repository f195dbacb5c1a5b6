using LordaRia.Aspect.Core;
using LordaRia.Aspect.Core.Abstract;
using LordaRia.Aspect.Interface;

namespace LordaRia.Aspect.Config
{
    /// <summary>
    /// Configuração para o Pointcut, aqui ainda não é passado a Classe responsavel por executar o AOP
    /// </summary>
    /// <typeparam name="TPointcut"></typeparam>
    public partial class ConfigAdvise<TClass, TPointcut>
              where TClass : AOPContext
              where TPointcut : Pointcut
    {
        /// <summary>
        /// Registers a wrapper joining this advice type to TPointcut for TClass; calls made through
        /// AOP afterwards use it.
        /// </summary>
        public void UseAdvised<TAdviseClass>()
                   where TAdviseClass : IAdvise<TClass>, new()
        {
            AOP.Add(new HandleAdviseWrap<TClass, TPointcut, TAdviseClass>());
        }
    }
}
