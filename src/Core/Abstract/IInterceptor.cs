/*
 * Contract for a registered wrap: its class, its pointcut and proxy creation.
 */
using System;

namespace LordaRia.Aspect.Core.Abstract
{
    interface IInterceptor
    {
        T Intercept<T>(Type type, T instance);
        Type ClassType { get; }
        Type PointcutType { get; }
    }
}
