/*
 * Proxy attribute that lets a ContextBoundObject class be intercepted. Each new instance is built
 * normally, then swapped for the proxy made by the interceptor of the nearest class in its
 * hierarchy that has a registration.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using LordaRia.Aspect.Core.Abstract;
using LordaRia.Aspect.Interface.Args;
using LordaRia.Aspect.Interface;

namespace LordaRia.Aspect
{
    [AttributeUsage(AttributeTargets.Class )]
    public class InterceptableAttribute
        : ProxyAttribute
    {
        public override MarshalByRefObject CreateInstance(Type type)
        {
            MarshalByRefObject instance = base.CreateInstance(type);
            instance = this.GetTransparentProxy(instance, type, type);
            return instance;
        }

        private MarshalByRefObject GetTransparentProxy(MarshalByRefObject obj, Type type, Type realType)
        {
            var interceptor = AOP.GetInterceptor(type);
            if (interceptor != null)
            {
                return interceptor.Intercept(realType, obj);
            }

            // Walks up base classes while keeping realType. For B : A : AOPContext with only
            // AOPContext registered, B and A miss and AOPContext intercepts with typeof(B). If
            // nothing is found, obj is returned unchanged.
            var t = type.BaseType;
            if (t != null)
            {
                obj = this.GetTransparentProxy(obj, t, realType);
            }

            return obj;
        }
    }
}
