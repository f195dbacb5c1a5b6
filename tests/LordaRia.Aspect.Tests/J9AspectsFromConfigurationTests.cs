using System.Collections.Generic;
using LordaRia.Aspect.Interface;
using LordaRia.Aspect.Interface.Args;
using Xunit;

namespace LordaRia.Aspect.Tests
{
    public class J9Pointcut : Pointcut { }

    public class J9Advise : IAdvise<J9Order>
    {
        public void OnValidate(AdviseArgs<J9Order> args) { }
        public void OnConstructor(AdviseArgs<J9Order> args) { J9AspectsFromConfigurationTests.Log.Add("constructor"); }
        public void OnBefore(AdviseArgs<J9Order> args) { J9AspectsFromConfigurationTests.Log.Add("before " + args.Method.Name); }
        public void OnAfter(AdviseArgs<J9Order> args) { }
        public AdviseExceptionReturn OnException(AdviseExceptionArg<J9Order> args) { return AdviseExceptionReturn.Throw; }
        public void OnFinally(AdviseArgs<J9Order> args) { }
    }

    public class J9EveryClassPointcut : Pointcut, IAdvise<AOPContext>
    {
        public void OnValidate(AdviseArgs<AOPContext> args) { }
        public void OnConstructor(AdviseArgs<AOPContext> args) { }
        public void OnBefore(AdviseArgs<AOPContext> args) { J9AspectsFromConfigurationTests.Log.Add("every " + args.Method.Name); }
        public void OnAfter(AdviseArgs<AOPContext> args) { }
        public AdviseExceptionReturn OnException(AdviseExceptionArg<AOPContext> args) { return AdviseExceptionReturn.Throw; }
        public void OnFinally(AdviseArgs<AOPContext> args) { }
    }

    [Interceptable]
    public class J9Order : AOPContext
    {
        [J9Pointcut]
        public void Ship() { }
    }

    [Interceptable]
    public class J9Unregistered : AOPContext
    {
        [J9EveryClassPointcut]
        public void Ping() { }
    }

    public class J9AspectsFromConfigurationTests
    {
        public static readonly List<string> Log = new List<string>();

        [Fact]
        public void AspectsDeclaredInTheConfigurationFileRunWithoutJoinpoint()
        {
            var order = new J9Order();
            order.Ship();
            var unregistered = new J9Unregistered();
            unregistered.Ping();

            Assert.Equal(new[] { "constructor", "before Ship", "every Ping" }, Log);
        }
    }
}
