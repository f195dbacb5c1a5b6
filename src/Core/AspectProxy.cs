using LordaRia.Aspect.Core;
using LordaRia.Aspect.Core.Abstract;
using LordaRia.Aspect.Interface;
using LordaRia.Aspect.Interface.Args;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Services;

namespace LordaRia.Aspect.Core
{
    /// <summary>
    /// RealProxy that runs a chain of advice around each call on TClass; construction and ordinary
    /// calls take separate paths.
    /// </summary>
    internal class AspectProxy<TClass, TPointcut, TAdvise> : RealProxy
                                               where TClass : AOPContext
                                               where TPointcut : Pointcut
                                               where TAdvise : IAdvise<TClass>
    {
        internal TClass _instance;

        protected AspectProxy(Type type)
            : base(type)
        {
        }

        /// <summary>
        /// Returns the transparent proxy, so every call made through it goes to Invoke on this
        /// proxy.
        /// </summary>
        public static TClass Intercept(Type type, TClass instance)
        {
            var inter = new AspectProxy<TClass, TPointcut, TAdvise>(type);
            inter._instance = instance;
            return (TClass)inter.GetTransparentProxy();
        }

        private IMessage Ctor(IMessage msg,
                              TClass instance,
                              IProxy<TClass> aop, NamespaceContexto[] namespaceContextos)
        {
            var ctorMessage = msg as IConstructionCallMessage;
            // Mono's construction message names no constructor and carries no arguments.
            var mono = ctorMessage.Args == null;
            var metodo = mono ? null : ctorMessage.MethodBase as System.Reflection.MethodInfo;
            var inArgs = mono ? new object[0] : ctorMessage.InArgs;
            try
            {
                // Builds the real server object first so the constructor advice sees an
                // initialised instance; SetStubData then ties this proxy to it. Only the first
                // link builds it: the deeper links find this proxy tied to it already.
                if (RealProxy.GetStubData(this) != instance)
                {
                    // Mono routes a constructor invoked on the inner proxy to that proxy's own activation.
                    if (mono) ctorMessage.ActivationType.GetConstructor(Type.EmptyTypes).Invoke(instance, null);
                    else System.Runtime.Remoting.RemotingServices.GetRealProxy(instance).InitializeServerObject(ctorMessage);
                    RealProxy.SetStubData(this, instance);
                }
                IMessage result = null;
                // Each link of the chain gets its constructor advice in order, recursing through
                // NextProxy; a non-null message from a deeper link wins.
                if (aop != null) aop.ProxyOnConstructor(new AdviseArgs<TClass>(instance, metodo, inArgs, null, aop.Pointcut, namespaceContextos));
                if (aop != null && aop.NextProxy != null) result = Ctor(msg, instance, aop.NextProxy, namespaceContextos);
                if (result != null) return result;
                return EnterpriseServicesHelper.CreateConstructionReturnMessage(ctorMessage, (MarshalByRefObject)this.GetTransparentProxy());
            }
            catch (System.Exception ex)
            {
                // A failure during construction is reported to the current link's exception advice
                // only, and is always returned as a fault message; the advice's return value is
                // ignored here.
                if (aop != null)
                {
                    AdviseExceptionArg<TClass> se = new AdviseExceptionArg<TClass>(instance, metodo, inArgs, ex, aop.Pointcut, namespaceContextos);
                    aop.ProxyOnException(se);
                }
                return new ReturnMessage(ex, mono ? null : ctorMessage);
            }
        }

        public override IMessage Invoke(IMessage msg)
        {
            // Records the namespace of every frame on the calling stack, so advice can tell where
            // the call came from.
            var stackTrace = new StackTrace();
            var namespaceContextos = new NamespaceContexto[stackTrace.FrameCount];
            for (int i = 0; i < stackTrace.FrameCount; i++)
            {
                var frame = stackTrace.GetFrame(i);
                var nameSpaceMethod = frame.GetMethod().DeclaringType.Namespace;
                namespaceContextos[i] = new NamespaceContexto(nameSpaceMethod);
            }

            // Class-level advice from TClass and all its base types forms the head of the chain.
            IProxy<TClass> aop = AspectProxyUtil<TClass>.GetAspectClass(null, typeof(TClass));
            if (msg is IConstructionCallMessage)
            {
                var ctorMessage = msg as IConstructionCallMessage;
                var metodosDeclaracoes = ctorMessage.ActivationType.GetMethods();
                List<string> declaracaoAspect = new List<string>();
                // Every public method's attributes are added to the chain at construction, but an
                // attribute type is visited only once, at the first method that carries it.
                foreach (var dec in metodosDeclaracoes)
                {
                    var metodoDeclaracoes = dec.GetCustomAttributes(true);
                    foreach (var metodoDeclaracao in metodoDeclaracoes)
                        if (!declaracaoAspect.Contains(metodoDeclaracao.GetType().FullName))
                        {
                            aop = AspectProxyUtil<TClass>.GetAspectMethod(dec, aop);
                            declaracaoAspect.Add(metodoDeclaracao.GetType().FullName);
                        }
                }

                return this.Ctor(msg, _instance, aop, namespaceContextos);
            }
            else
            {
                var methodCall = (IMethodCallMessage)msg;
                var metodo = methodCall.MethodBase as System.Reflection.MethodInfo;
                aop = AspectProxyUtil<TClass>.GetAspectMethod(metodo, aop);
                return this.Execute<TClass>(aop, _instance, msg, false, namespaceContextos);
            }
        }

        /// <summary>
        /// Runs one link: Before, then either the next link or the real method, then After, with
        /// Finally always last. cancelInvoke stops the real method from running at the end of the
        /// chain.
        /// </summary>
        private IMessage Execute<TClassExec>(IProxy<TClassExec> aop,
                                 TClassExec instance,
                                 IMessage msg, bool cancelInvoke, NamespaceContexto[] namespaceContextos)
        {
            var methodCall = (IMethodCallMessage)msg;
            var metodo = methodCall.MethodBase as System.Reflection.MethodInfo;
            // All the arguments, so the out and ref values go back in the return message.
            var args = methodCall.Args;
            bool methodInvoked = false;
            object result = null;
            IMessage resultMessage = null;

            try
            {
                if (aop != null) aop.ProxyOnBefore(new AdviseArgs<TClassExec>(instance, metodo, methodCall.InArgs, result, aop.Pointcut, namespaceContextos));
                // Only the last link calls the target method; the outer links wrap the inner ones,
                // so Before runs outer to inner and After runs inner to outer.
                // methodInvoked also marks that the next link was reached, so a failure after it
                // does not run the inner chain again.
                if (aop != null && aop.NextProxy != null) { methodInvoked = true; resultMessage = Execute(aop.NextProxy, instance, msg, cancelInvoke, namespaceContextos); }
                else if (!cancelInvoke) { methodInvoked = true; result = metodo.Invoke(instance, args); }
                // After sees the inner link's return value taken from its message, or the direct
                // result when this link called the method itself.
                if (aop != null) aop.ProxyOnAfter(new AdviseArgs<TClassExec>(instance, metodo, methodCall.InArgs, resultMessage != null ? resultMessage.Properties["__Return"] : result, aop.Pointcut, namespaceContextos));
                return resultMessage != null ? resultMessage : new ReturnMessage(result, args, args.Length, methodCall.LogicalCallContext, methodCall);
            }
            catch (System.Exception ex)
            {
                resultMessage = Exception<TClassExec>(aop, instance, msg, cancelInvoke, methodInvoked, metodo, methodCall, ex, namespaceContextos);
                // With no advice result, the exception is returned without reflection's
                // TargetInvocationException wrapper.
                return resultMessage ?? new ReturnMessage(InnerException(ex), methodCall);
            }
            finally
            {
                if (aop != null) aop.ProxyOnFinally(new AdviseArgs<TClassExec>(instance, metodo, methodCall.InArgs, result, aop.Pointcut, namespaceContextos));
            }
        }

        /// <summary>
        /// Lets the link's exception advice decide the outcome. Throw yields null, and the caller
        /// then returns the fault.
        /// </summary>
        private IMessage Exception<TClassExec>(IProxy<TClassExec> aop, TClassExec instance,
                                   IMessage msg, bool cancelInvoke, bool methodInvoked, System.Reflection.MethodInfo method, IMethodCallMessage methodCall, System.Exception ex, NamespaceContexto[] namespaceContextos)
        {
            IMessage resultMessage = null;

            if (aop != null)
            {
                AdviseExceptionArg<TClassExec> exceptionArg = new AdviseExceptionArg<TClassExec>(instance, method, methodCall.InArgs, InnerException(ex), aop.Pointcut, namespaceContextos);
                AdviseExceptionReturn retorno = aop.ProxyOnException(exceptionArg);

                if (aop != null)
                {
                    // After a suppressed failure the chain goes on, through the next link or to
                    // the method, only when neither was reached yet; SupressAndCancelInvoke keeps
                    // the method from running there. Throw ends the chain here.
                    if (retorno != AdviseExceptionReturn.Throw && !methodInvoked)
                        resultMessage =
                            Execute(aop.NextProxy, instance, msg,
                                    cancelInvoke || retorno == AdviseExceptionReturn.SupressAndCancelInvoke, namespaceContextos);
                }

                if (retorno == AdviseExceptionReturn.SupressAndCancelInvoke || retorno == AdviseExceptionReturn.SupressAndContinueInvoke)
                {
                    // SupressAndContinueInvoke keeps the rest of the chain's result unless the
                    // advice set its own Result.
                    if (resultMessage != null && exceptionArg.Result == null && retorno == AdviseExceptionReturn.SupressAndContinueInvoke)
                        return resultMessage;

                    return new ReturnMessage(exceptionArg.Result, null, 0, methodCall.LogicalCallContext, methodCall);
                }
            }
            return resultMessage;
        }

        /// <summary>
        /// Takes off reflection's TargetInvocationException wrappers, so the exception is the one
        /// the method threw itself.
        /// </summary>
        private System.Exception InnerException(System.Exception ex)
        {
            if (ex is System.Reflection.TargetInvocationException && ex.InnerException != null)
                return InnerException(ex.InnerException);
            return ex;
        }
    }
}
