using System;

namespace LordaRia.Aspect.Interface
{
    /// <summary>
    /// Recebe as configurações da execução do método.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public abstract class Pointcut : Attribute
    {
    }
}
