/*
 * Final step of a fluent registration: UseAdvise wraps the chosen advise type together with the
 * class and pointcut given as type arguments, and registers it at once.
 */
using LordaRia.Aspect.Core;
using LordaRia.Aspect.Core.Abstract;
using LordaRia.Aspect.Interface;

namespace LordaRia.Aspect.Config
{
    public partial class ConfigAdvise<TClass, TPointcut>
        where TClass : AOPContext
        where TPointcut : Pointcut
    {
        internal ConfigAdvise()
        {
        }

        public void UseAdvise<TAdvise>()
            where TAdvise : IAdvise<TClass>, new()
        {
            AOP.Add(new HandleAdviseWrap<TClass, TPointcut, TAdvise>());
        }
    }
}
