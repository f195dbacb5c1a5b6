/*
 * Checks that UseAdvise and UseAdvised each attach a separate advice class to the methods of one
 * pointcut on SeparateAdviseOrder. Pack gets SeparateAdvise and Ship gets SeparateAdvisedAdvise.
 * The shared static Log shows each advice's before and after entries wrapping only its own
 * method's body, with nothing from one advice crossing into the other method.
 */
using System.Collections.Generic;
using LordaRia.Aspect.Interface;
using LordaRia.Aspect.Interface.Args;
using Xunit;

namespace LordaRia.Aspect.Tests
{
    public class SeparateAdvisePointcut : Pointcut { }

    public class SeparateAdvisedPointcut : Pointcut { }

    public class SeparateAdvise : IAdvise<SeparateAdviseOrder>
    {
        public void OnValidate(AdviseArgs<SeparateAdviseOrder> args) { }
        public void OnConstructor(AdviseArgs<SeparateAdviseOrder> args) { }
        /// <summary>
        /// GetType().Name reports the runtime class, so the handlers that SeparateAdvisedAdvise
        /// inherits log under its own name, and the test can tell which advice ran.
        /// </summary>
        public void OnBefore(AdviseArgs<SeparateAdviseOrder> args) { SeparateAdviseOrder.Log.Add(GetType().Name + " before " + args.Method.Name); }
        public void OnAfter(AdviseArgs<SeparateAdviseOrder> args) { SeparateAdviseOrder.Log.Add(GetType().Name + " after " + args.Method.Name); }
        public AdviseExceptionReturn OnException(AdviseExceptionArg<SeparateAdviseOrder> args) { return AdviseExceptionReturn.Throw; }
        public void OnFinally(AdviseArgs<SeparateAdviseOrder> args) { }
    }

    public class SeparateAdvisedAdvise : SeparateAdvise { }

    [Interceptable]
    public class SeparateAdviseOrder : AOPContext
    {
        public static readonly List<string> Log = new List<string>();

        [SeparateAdvisePointcut]
        public void Pack() { Log.Add("Pack"); }

        [SeparateAdvisedPointcut]
        public void Ship() { Log.Add("Ship"); }
    }

    public class SeparateAdviseTests
    {
        [Fact]
        public void SeparateAdviseRunsAroundTheMethodsOfItsPointcut()
        {
            AOP.Joinpoint(j =>
            {
                j.ForClass<SeparateAdviseOrder>().MethodWithPointcut<SeparateAdvisePointcut>().UseAdvise<SeparateAdvise>();
                // UseAdvised attaches the subclass; the test expects it to wrap Ship just as
                // UseAdvise wraps Pack.
                j.ForClass<SeparateAdviseOrder>().MethodWithPointcut<SeparateAdvisedPointcut>().UseAdvised<SeparateAdvisedAdvise>();
            });

            var order = new SeparateAdviseOrder();
            order.Pack();
            order.Ship();

            Assert.Equal(new[] { "SeparateAdvise before Pack", "Pack", "SeparateAdvise after Pack",
                                 "SeparateAdvisedAdvise before Ship", "Ship", "SeparateAdvisedAdvise after Ship" }, SeparateAdviseOrder.Log);
        }
    }
}
