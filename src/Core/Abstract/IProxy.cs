using System;
using LordaRia.Aspect.Interface.Args;

namespace LordaRia.Aspect.Core.Abstract
{
    /// <summary>
    /// Chain element for advice calls. Pointcut is overwritten on every lookup in AOP.GetInstance;
    /// NextProxy and Pointcut are kept for each thread apart.
    /// </summary>
    interface IProxy<TClass>
    {
        void ProxyOnConstructor(AdviseArgs<TClass> args);
        void ProxyOnBefore(AdviseArgs<TClass> args);
        void ProxyOnAfter(AdviseArgs<TClass> args);
        AdviseExceptionReturn ProxyOnException(AdviseExceptionArg<TClass> args);
        void ProxyOnFinally(AdviseArgs<TClass> args);
        IProxy<TClass> NextProxy { get; set; }
        Object Pointcut { get; set; }
        LordaRia.Aspect.Interface.IAdvise<TClass> AdviseReference { get; set; }
    }
}
