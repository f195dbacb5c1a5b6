/*
 * Checks that advice registered without ForClass reaches EveryClassUnregistered, a class that no
 * registration names. Joinpoint is called twice, and the test expects the handlers from both calls
 * to combine for each of Pack and Ship: first the generic OnBefore, then the pointcut's own
 * advice, then the generic OnAfter. Log is static and never cleared, so the expected list holds
 * only if nothing else wrote to it first.
 */
using System.Collections.Generic;
using LordaRia.Aspect.Interface;
using LordaRia.Aspect.Interface.Args;
using Xunit;

namespace LordaRia.Aspect.Tests
{
    /// <summary>
    /// Serves as both the pointcut attribute and its own advice. OnBefore records the runtime type
    /// name, which lets the test tell this class apart from its subclass EveryClassAdvise.
    /// </summary>
    public class EveryClassAspectPointcut : Pointcut, IAdvise<AOPContext>
    {
        public void OnValidate(AdviseArgs<AOPContext> args) { }
        public void OnConstructor(AdviseArgs<AOPContext> args) { }
        public void OnBefore(AdviseArgs<AOPContext> args) { AdviceForEveryClassTests.Log.Add(GetType().Name + " " + args.Method.Name); }
        public void OnAfter(AdviseArgs<AOPContext> args) { }
        public AdviseExceptionReturn OnException(AdviseExceptionArg<AOPContext> args) { return AdviseExceptionReturn.Throw; }
        public void OnFinally(AdviseArgs<AOPContext> args) { }
    }

    public class EveryClassPointcut : Pointcut { }

    public class EveryClassAdvise : EveryClassAspectPointcut { }

    [Interceptable]
    public class EveryClassUnregistered : AOPContext
    {
        [EveryClassAspectPointcut]
        public void Pack() { }

        [EveryClassPointcut]
        public void Ship() { }
    }

    public class AdviceForEveryClassTests
    {
        public static readonly List<string> Log = new List<string>();

        [Fact]
        public void ClassWithoutRegistrationGetsTheAdviceForEveryClass()
        {
            AOP.Joinpoint(j =>
            {
                j.UseAspect<EveryClassAspectPointcut>();
                // Pairs EveryClassPointcut with the separate EveryClassAdvise; that class inherits
                // OnBefore, so GetType().Name logs "EveryClassAdvise" for Ship.
                j.MethodWithPointcut<EveryClassPointcut>().UseAdvise<EveryClassAdvise>();
                j.Generic.OnBefore(a => Log.Add("generic " + a.Method.Name));
            });
            // The second Joinpoint call adds to the first registration rather than replacing it,
            // as the expected "generic after" entries show.
            AOP.Joinpoint(j => j.Generic.OnAfter(a => Log.Add("generic after " + a.Method.Name)));

            var unregistered = new EveryClassUnregistered();
            unregistered.Pack();
            unregistered.Ship();

            Assert.Equal(new[] { "generic Pack", "EveryClassAspectPointcut Pack", "generic after Pack",
                                 "generic Ship", "EveryClassAdvise Ship", "generic after Ship" }, Log);
        }
    }
}
