using System.Collections.Generic;
using LordaRia.Aspect.Interface;
using LordaRia.Aspect.Interface.Args;
using Xunit;

namespace LordaRia.Aspect.Tests
{
    public class J4AspectPointcut : Pointcut, IAdvise<AOPContext>
    {
        public void OnValidate(AdviseArgs<AOPContext> args) { }
        public void OnConstructor(AdviseArgs<AOPContext> args) { }
        public void OnBefore(AdviseArgs<AOPContext> args) { J4AdviceForEveryClassTests.Log.Add(GetType().Name + " " + args.Method.Name); }
        public void OnAfter(AdviseArgs<AOPContext> args) { }
        public AdviseExceptionReturn OnException(AdviseExceptionArg<AOPContext> args) { return AdviseExceptionReturn.Throw; }
        public void OnFinally(AdviseArgs<AOPContext> args) { }
    }

    public class J4Pointcut : Pointcut { }

    public class J4Advise : J4AspectPointcut { }

    [Interceptable]
    public class J4Unregistered : AOPContext
    {
        [J4AspectPointcut]
        public void Pack() { }

        [J4Pointcut]
        public void Ship() { }
    }

    public class J4AdviceForEveryClassTests
    {
        public static readonly List<string> Log = new List<string>();

        [Fact]
        public void ClassWithoutRegistrationGetsTheAdviceForEveryClass()
        {
            AOP.Joinpoint(j =>
            {
                j.UseAspect<J4AspectPointcut>();
                j.MethodWithPointcut<J4Pointcut>().UseAdvise<J4Advise>();
                j.Generic.OnBefore(a => Log.Add("generic " + a.Method.Name));
            });
            AOP.Joinpoint(j => j.Generic.OnAfter(a => Log.Add("generic after " + a.Method.Name)));

            var unregistered = new J4Unregistered();
            unregistered.Pack();
            unregistered.Ship();

            Assert.Equal(new[] { "generic Pack", "J4AspectPointcut Pack", "generic after Pack",
                                 "generic Ship", "J4Advise Ship", "generic after Ship" }, Log);
        }
    }
}
