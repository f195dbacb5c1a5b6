using System.Collections.Generic;
using LordaRia.Aspect.Interface;
using LordaRia.Aspect.Interface.Args;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)] // the registry and the logs are static

namespace LordaRia.Aspect.Tests
{
    public class J1Pointcut : Pointcut, IAdvise<J1Order>
    {
        public static readonly List<string> Log = new List<string>();
        public string Tag { get; set; }

        public void OnValidate(AdviseArgs<J1Order> args) { Log.Add("validate"); }
        public void OnConstructor(AdviseArgs<J1Order> args) { Log.Add("constructor"); }
        public void OnBefore(AdviseArgs<J1Order> args) { Log.Add("before " + args.PointCut<J1Pointcut>().Tag + " " + args.Input[0]); }
        public void OnAfter(AdviseArgs<J1Order> args) { Log.Add("after " + args.Result); }
        public AdviseExceptionReturn OnException(AdviseExceptionArg<J1Order> args) { Log.Add("exception"); return AdviseExceptionReturn.Throw; }
        public void OnFinally(AdviseArgs<J1Order> args) { Log.Add("finally"); }
    }

    [Interceptable]
    public class J1Order : AOPContext
    {
        [J1Pointcut(Tag = "tagged")]
        public int Double(int x) { J1Pointcut.Log.Add("method"); return x * 2; }

        public int Plain(int x) { J1Pointcut.Log.Add("plain"); return x; }
    }

    public class J1AspectOnClassTests
    {
        [Fact]
        public void AspectOnClassRunsAroundConstructionAndMarkedMethods()
        {
            AOP.Joinpoint(j => j.ForClass<J1Order>().UseAspect<J1Pointcut>());

            var order = new J1Order();
            Assert.Equal(new[] { "validate", "constructor" }, J1Pointcut.Log);

            J1Pointcut.Log.Clear();
            Assert.Equal(42, order.Double(21));
            Assert.Equal(new[] { "before tagged 21", "method", "after 42", "finally" }, J1Pointcut.Log);

            J1Pointcut.Log.Clear();
            Assert.Equal(5, order.Plain(5));
            Assert.Equal(new[] { "plain" }, J1Pointcut.Log);
        }
    }
}
