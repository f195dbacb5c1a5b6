/*
 * Checks how layers of advice combine into one call chain. The first test expects class-level
 * Generic advice to wrap pointcut-level advice, and the constructor's own entry to come before any
 * method advice. The second expects each pointcut's OnConstructor to run once at construction even
 * when it marks two methods. It also expects the method body to run once when an after-advice
 * throws and is suppressed, and a pointcut on both a class and its base to add its advice once.
 */
using System;
using System.Collections.Generic;
using LordaRia.Aspect.Interface;
using LordaRia.Aspect.Interface.Args;
using Xunit;

namespace LordaRia.Aspect.Tests
{
    public class ChainPointcut : Pointcut { }

    [Interceptable]
    public class ChainOrder : AOPContext
    {
        public static readonly List<string> Log = new List<string>();

        public ChainOrder() { Log.Add("ctor"); }

        [ChainPointcut]
        public void Pack() { Log.Add("Pack"); }
    }

    public class ChainPackPointcut : Pointcut { }

    public class ChainShipPointcut : Pointcut { }

    public class ChainLabelPointcut : Pointcut { }

    [Interceptable]
    public class ChainBuiltOrder : AOPContext
    {
        public int Runs { get; private set; }

        [ChainPackPointcut]
        public void Pack() { Runs++; }

        [ChainShipPointcut]
        public void Ship() { }

        [ChainPackPointcut, ChainLabelPointcut]
        public void Label() { }
    }

    /// <summary>
    /// AllowMultiple lets this attribute sit on both ChainTwiceBase and ChainTwiceOrder, so an
    /// inherited attribute lookup on the derived class can return it twice.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ChainTwicePointcut : Pointcut { }

    [ChainTwicePointcut]
    public class ChainTwiceBase : AOPContext { }

    [Interceptable, ChainTwicePointcut]
    public class ChainTwiceOrder : ChainTwiceBase
    {
        public void Pack() { }
    }

    public class ChainRuleTests
    {
        [Fact]
        public void ClassAdviceWrapsMethodAdvice()
        {
            AOP.Joinpoint(j =>
            {
                j.ForClass<ChainOrder>().Generic.OnBefore(a => ChainOrder.Log.Add("class before")).OnAfter(a => ChainOrder.Log.Add("class after"));
                j.ForClass<ChainOrder>().GenericMethodWithPointcut<ChainPointcut>()
                 .OnBefore(a => ChainOrder.Log.Add("method before")).OnAfter(a => ChainOrder.Log.Add("method after"));
            });

            var order = new ChainOrder();
            order.Pack();

            Assert.Equal(new[] { "ctor", "class before", "method before", "Pack", "method after", "class after" }, ChainOrder.Log);
        }

        [Fact]
        public void EveryLinkRunsOnceAndTheMethodRunsOnce()
        {
            var log = new List<string>();
            AOP.Joinpoint(j =>
            {
                // Throws only from Pack's after-advice. The OnException handler suppresses it and
                // continues, and Runs staying at 1 shows the method is not invoked a second time.
                j.ForClass<ChainBuiltOrder>().Generic.OnAfter(a => { if (a.Method.Name == "Pack") throw new InvalidOperationException(); })
                 .OnException(a => AdviseExceptionReturn.SupressAndContinueInvoke);
                j.ForClass<ChainBuiltOrder>().GenericMethodWithPointcut<ChainPackPointcut>().OnConstructor(a => log.Add("pack"));
                j.ForClass<ChainBuiltOrder>().GenericMethodWithPointcut<ChainShipPointcut>().OnConstructor(a => log.Add("ship"));
                j.ForClass<ChainBuiltOrder>().GenericMethodWithPointcut<ChainLabelPointcut>().OnConstructor(a => log.Add("label"));
                // ChainTwicePointcut sits on the classes rather than on Pack, yet Pack is expected
                // to receive this advice exactly once.
                j.ForClass<ChainTwiceOrder>().GenericMethodWithPointcut<ChainTwicePointcut>().OnBefore(a => log.Add("twice " + a.Method.Name));
            });

            var order = new ChainBuiltOrder();
            // ChainPackPointcut marks both Pack and Label, yet "pack" appears only once.
            Assert.Equal(new[] { "pack", "ship", "label" }, log);
            order.Pack();
            Assert.Equal(1, order.Runs);

            log.Clear();
            var twice = new ChainTwiceOrder();
            twice.Pack();
            Assert.Equal(new[] { "twice Pack" }, log);
        }
    }
}
