/*
 * Builds the chain of advice handles for a class or a method by looking up each custom attribute
 * with AOP.GetInstance and appending each handle found to a singly linked list through NextProxy.
 * GetAspectClass walks a type and then its base types, and GetAspectMethod adds a method's handles
 * onto a chain passed in, which AspectProxy.Invoke first gets from GetAspectClass. Appending
 * clears and sets NextProxy on the handle objects themselves, and Contain skips an instance
 * already linked so the list cannot loop.
 */
using LordaRia.Aspect.Core.Abstract;
using LordaRia.Aspect.Interface;
using System;

namespace LordaRia.Aspect.Core
{
    public class AspectProxyUtil<TClass>
    {
        internal static IProxy<TClass> GetAspectClass(IProxy<TClass> inicial, Type type)
        {
            var retorno = inicial;
            var dcls = type.GetCustomAttributes(true);
            // Attributes are read from last to first, so the last declared ends up at the head of
            // the chain.
            for (int i = dcls.Length - 1; i >= 0; i--)
            {
                var handle = AOP.GetInstance<TClass>(type, dcls[i].GetType(), dcls[i]);

                // A handle already in the chain (the same attribute on the class and its base) is
                // skipped, so it can't link to itself.
                if (handle != null && !Contain(retorno, handle))
                {
                    handle.NextProxy = null;
                    if (retorno != null)
                        retorno = SetNext(retorno, handle);
                    else
                        retorno = handle;
                }
            }
            // Base types are appended after the derived type's handles, recursing until BaseType
            // is null.
            var classeBase = type.BaseType;
            if (classeBase != null)
                retorno = GetAspectClass(retorno, classeBase);

            return retorno;
        }

        internal static IProxy<TClass> GetAspectMethod(System.Reflection.MethodInfo metodo, IProxy<TClass> inicial)
        {
            // A null method returns null, so the chain passed in is dropped as well.
            if (metodo == null) return null;
            var proxy = inicial;
            var dcms = metodo.GetCustomAttributes(true);
            for (int i = dcms.Length - 1; i >= 0; i--)
            {
                var handle = AOP.GetInstance<TClass>(typeof(TClass), dcms[i].GetType(), dcms[i]);

                if (handle != null)
                {
                    // The same handle instance is skipped when it is already in the chain, so a
                    // shared handle can't link to itself, and its link stays as it is.
                    if (!Contain(proxy, handle))
                    {
                        handle.NextProxy = null;
                        if (proxy != null)
                            proxy = SetNext(proxy, handle);
                        else
                            proxy = handle;
                    }
                }
            }

            return proxy;
        }

        internal static IProxy<TClass> SetNext(IProxy<TClass> sender, IProxy<TClass> next)
        {
            // Recurses to the tail and returns the unchanged head; for example, A->B with C gives
            // A->B->C, and A is returned.
            if (sender.NextProxy != null)
                SetNext(sender.NextProxy, next);
            else
                sender.NextProxy = next;
            return sender;
        }

        /// <summary>
        /// Compares by reference, following NextProxy from sender until the tail.
        /// </summary>
        internal static bool Contain(IProxy<TClass> sender, IProxy<TClass> target)
        {

            if (sender == null)
                return false;

            if (sender == target)
                return true;

            if (sender.NextProxy != null)
                return Contain(sender.NextProxy, target);

            return false;
        }
    }
}
