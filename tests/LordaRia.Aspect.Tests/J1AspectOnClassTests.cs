using System.Collections.Generic;
using System.Threading.Tasks;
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

        public int Plain(int x, out int twice) { J1Pointcut.Log.Add("plain"); twice = x * 2; return x; }
    }

    public class J1ThreadPointcut : Pointcut
    {
        public string Tag { get; set; }
    }

    [Interceptable]
    public class J1ThreadOrder : AOPContext
    {
        [J1ThreadPointcut(Tag = "first")]
        public void First() { }

        [J1ThreadPointcut(Tag = "second")]
        public void Second() { }

        public void Plain() { }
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
            int twice;
            Assert.Equal(5, order.Plain(5, out twice));
            Assert.Equal(10, twice);
            Assert.Equal(new[] { "plain" }, J1Pointcut.Log);
        }

        [Fact]
        public void ACallOnAnotherThreadLeavesThisCallsChainAndPointcut()
        {
            var tags = new List<string>();
            J1ThreadOrder order = null;
            AOP.Joinpoint(j =>
            {
                j.ForClass<J1ThreadOrder>().Generic.OnBefore(a =>
                {
                    if (a.Method.Name == "First")
                        Task.Run(() => { order.Second(); order.Plain(); }).Wait();
                });
                j.ForClass<J1ThreadOrder>().GenericMethodWithPointcut<J1ThreadPointcut>().OnAfter(a => tags.Add(a.PointCut<J1ThreadPointcut>().Tag));
            });

            order = new J1ThreadOrder();
            order.First();

            Assert.Equal(new[] { "second", "first" }, tags);
        }
    }
}
