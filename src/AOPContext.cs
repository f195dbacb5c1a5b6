/*
 * Base for interceptable types: a ContextBoundObject carrying the GenericPointcut attribute, and
 * the default class for aspects without ForClass.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Contexts;

namespace LordaRia.Aspect
{
    [LordaRia.Aspect.Config.GenericPointcut()]
    public class AOPContext : ContextBoundObject
    {
        public AOPContext() { }
        
    }
}
