/*
 * Pointcut attribute for classes, the type ConfigPointcut.Generic is built on.
 */
using System;
using LordaRia.Aspect.Interface;

namespace LordaRia.Aspect.Config
{
    [AttributeUsage(AttributeTargets.Class)]
    public class GenericPointcut : Pointcut
    {
        public GenericPointcut()
        { }

    }
}
