using System.Collections.Generic;
using LordaRia.Aspect.Interface;
using LordaRia.Aspect.Interface.Args;
using Xunit;

namespace LordaRia.Aspect.Tests
{
    public class J2Pointcut : Pointcut { }

    public class J2AdvisedPointcut : Pointcut { }

    public class J2Advise : IAdvise<J2Order>
    {
        public void OnValidate(AdviseArgs<J2Order> args) { }
        public void OnConstructor(AdviseArgs<J2Order> args) { }
        public void OnBefore(AdviseArgs<J2Order> args) { J2Order.Log.Add(GetType().Name + " before " + args.Method.Name); }
        public void OnAfter(AdviseArgs<J2Order> args) { J2Order.Log.Add(GetType().Name + " after " + args.Method.Name); }
        public AdviseExceptionReturn OnException(AdviseExceptionArg<J2Order> args) { return AdviseExceptionReturn.Throw; }
        public void OnFinally(AdviseArgs<J2Order> args) { }
    }

    public class J2AdvisedAdvise : J2Advise { }

    [Interceptable]
    public class J2Order : AOPContext
    {
        public static readonly List<string> Log = new List<string>();

        [J2Pointcut]
        public void Pack() { Log.Add("Pack"); }

        [J2AdvisedPointcut]
        public void Ship() { Log.Add("Ship"); }
    }

    public class J2SeparateAdviseTests
    {
        [Fact]
        public void SeparateAdviseRunsAroundTheMethodsOfItsPointcut()
        {
            AOP.Joinpoint(j =>
            {
                j.ForClass<J2Order>().MethodWithPointcut<J2Pointcut>().UseAdvise<J2Advise>();
                j.ForClass<J2Order>().MethodWithPointcut<J2AdvisedPointcut>().UseAdvised<J2AdvisedAdvise>();
            });

            var order = new J2Order();
            order.Pack();
            order.Ship();

            Assert.Equal(new[] { "J2Advise before Pack", "Pack", "J2Advise after Pack",
                                 "J2AdvisedAdvise before Ship", "Ship", "J2AdvisedAdvise after Ship" }, J2Order.Log);
        }
    }
}
