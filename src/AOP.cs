/*
 * Keeps the registry of aspects. Every registration, from the configuration section or from the
 * fluent calls started by Joinpoint, becomes a HandleAdviseWrap handed to Add. Add files it under
 * its class-and-pointcut pair and, separately, under its class alone. Interception later asks
 * GetInterceptor for a class's registered wrap, and advice dispatch asks GetInstance for the wrap
 * of an exact pair. Both tables are static and shared by the whole process, and Add writes to them
 * under a lock.
 */
using System;
using LordaRia.Aspect.Core;
using LordaRia.Aspect.Core.Abstract;
using LordaRia.Aspect.Interface;

namespace LordaRia.Aspect
{
    public class AOP
    {
        /// <summary>
        /// Entry point of the fluent setup: the caller configures aspects on a new Joinpoint inside
        /// the action.
        /// </summary>
        public static void Joinpoint(Action<Config.Joinpoint> action)
        {
            action.Invoke(new Config.Joinpoint());
        }
        
        /// <summary>
        /// Keyed by "class full name - pointcut full name"; each key holds exactly one wrap, and a
        /// second wrap for the same pair makes Add throw.
        /// </summary>
        internal static System.Collections.Hashtable proxies = new System.Collections.Hashtable();
        /// <summary>
        /// Keyed by class full name only; it holds the first wrap registered for that class, and
        /// later wraps for other pointcuts of the same class are not stored here.
        /// </summary>
        internal static System.Collections.Hashtable interceptors = new System.Collections.Hashtable();
        static object _lock = new object();

        /// <summary>
        /// Registers the aspects declared in the section "aspects" of the program's configuration,
        /// as the fluent calls do; an entry without ForClass applies to AOPContext.
        /// </summary>
        static AOP()
        {
            var section = System.Configuration.ConfigurationManager.GetSection("aspects") as Config.Util.AspectsSection;
            if (section == null)
                return;

            foreach (var aspect in section.Aspects)
            {
                var useAspect = !string.IsNullOrEmpty(aspect.UseAspect);
                // Type.GetType with throwOnError true, so an unresolvable name aborts the static
                // constructor; AOP then fails with a TypeInitializationException instead of
                // skipping the entry.
                var classType = string.IsNullOrEmpty(aspect.ForClass) ? typeof(AOPContext) : Type.GetType(aspect.ForClass, true);
                var pointcutType = Type.GetType(useAspect ? aspect.UseAspect : aspect.MethodWithPointcut, true);
                // With UseAspect one type is both pointcut and advise: UseAspect="X" without
                // ForClass gives HandleAdviseWrap<AOPContext, X, X>. Otherwise
                // MethodWithPointcut="P" and UseAdvise="V" give HandleAdviseWrap<classType, P, V>.
                var adviseType = useAspect ? pointcutType : Type.GetType(aspect.UseAdvise, true);
                var wrapType = typeof(HandleAdviseWrap<,,>).MakeGenericType(classType, pointcutType, adviseType);
                // nonPublic is true because the wrap's constructor is internal.
                Add((IInterceptor)Activator.CreateInstance(wrapType, true));
            }
        }

        internal static void Add(params IInterceptor[] instance)
        {
            lock (_lock)
                for (int i = 0; i < instance.Length; i++)
                {
                    var proxyKey = instance[i].ClassType.FullName + " - " + instance[i].PointcutType.FullName;
                    // If one instance in the array throws here, the instances before it in the
                    // same call stay registered.
                    if (!proxies.ContainsKey(proxyKey))
                        proxies.Add(proxyKey, instance[i]);
                    else
                        throw new Exception("ATENÇÃO! EXISTEM ASPECTOS CONFLITANTES!\nVALIDE SUAS CONFIGURAÇÕES!\n" + proxyKey);

                    if (!interceptors.ContainsKey(instance[i].ClassType.FullName))
                        interceptors.Add(instance[i].ClassType.FullName, instance[i]);
                }
        }

        /// <summary>
        /// The matching proxy gets the current pointcut instance stored on it, so this shared
        /// object holds, for each thread, the pointcut of that thread's last lookup.
        /// </summary>
        internal static IProxy<TClass> GetInstance<TClass>(Type classType, Type pointcutType, object pointcutInstance)
        {
            var proxyKey = classType.FullName + " - " + pointcutType.FullName;
            // Returns null both when the pair is not registered and when the stored wrap is not an
            // IProxy of TClass; in the latter case no pointcut is stored.
            if (proxies.ContainsKey(proxyKey))
            {
                var handle = proxies[proxyKey] as IProxy<TClass>;
                if (handle != null)
                    handle.Pointcut = pointcutInstance;

                return handle;
            }
            return null;
        }

        internal static IInterceptor GetInterceptor(Type type)
        {
            // Matches the exact type name only; InterceptableAttribute walks base classes itself
            // when this returns null.
            if (interceptors.ContainsKey(type.FullName))
                return (IInterceptor)interceptors[type.FullName];

            return null;
        }
    }
}
