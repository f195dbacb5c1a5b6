/*
 * Checks class-wide aspects on ClassAspectOrder and how intercepted calls behave across threads.
 * The first test expects the validate and constructor hooks to run at construction, the before,
 * method, after, finally sequence around the marked Double, and no advice around the unmarked
 * Plain, whose out argument still comes back. The second test starts a nested call on another
 * thread from inside First's before-advice. It expects that call to see its own pointcut data
 * rather than First's.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LordaRia.Aspect.Interface;
using LordaRia.Aspect.Interface.Args;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)] // the registry and the logs are static

namespace LordaRia.Aspect.Tests
{
    public class ClassAspectPointcut : Pointcut, IAdvise<ClassAspectOrder>
    {
        public static readonly List<string> Log = new List<string>();
        public string Tag { get; set; }

        public void OnValidate(AdviseArgs<ClassAspectOrder> args) { Log.Add("validate"); }
        public void OnConstructor(AdviseArgs<ClassAspectOrder> args) { Log.Add("constructor"); }
        /// <summary>
        /// PointCut&lt;T&gt;() gives the attribute instance on the called method, so Tag reads
        /// "tagged" from Double's attribute; Input[0] is the first argument, which gives "before
        /// tagged 21".
        /// </summary>
        public void OnBefore(AdviseArgs<ClassAspectOrder> args) { Log.Add("before " + args.PointCut<ClassAspectPointcut>().Tag + " " + args.Input[0]); }
        public void OnAfter(AdviseArgs<ClassAspectOrder> args) { Log.Add("after " + args.Result); }
        public AdviseExceptionReturn OnException(AdviseExceptionArg<ClassAspectOrder> args) { Log.Add("exception"); return AdviseExceptionReturn.Throw; }
        public void OnFinally(AdviseArgs<ClassAspectOrder> args) { Log.Add("finally"); }
    }

    [Interceptable]
    public class ClassAspectOrder : AOPContext
    {
        [ClassAspectPointcut(Tag = "tagged")]
        public int Double(int x) { ClassAspectPointcut.Log.Add("method"); return x * 2; }

        public int Plain(int x, out int twice) { ClassAspectPointcut.Log.Add("plain"); twice = x * 2; return x; }
    }

    public class ClassAspectThreadPointcut : Pointcut
    {
        public string Tag { get; set; }
    }

    [Interceptable]
    public class ClassAspectThreadOrder : AOPContext
    {
        [ClassAspectThreadPointcut(Tag = "first")]
        public void First() { }

        [ClassAspectThreadPointcut(Tag = "second")]
        public void Second() { }

        public void Plain() { }
    }

    public class AspectOnClassTests
    {
        [Fact]
        public void AspectOnClassRunsAroundConstructionAndMarkedMethods()
        {
            AOP.Joinpoint(j => j.ForClass<ClassAspectOrder>().UseAspect<ClassAspectPointcut>());

            var order = new ClassAspectOrder();
            Assert.Equal(new[] { "validate", "constructor" }, ClassAspectPointcut.Log);

            ClassAspectPointcut.Log.Clear();
            Assert.Equal(42, order.Double(21));
            Assert.Equal(new[] { "before tagged 21", "method", "after 42", "finally" }, ClassAspectPointcut.Log);

            ClassAspectPointcut.Log.Clear();
            int twice;
            Assert.Equal(5, order.Plain(5, out twice));
            Assert.Equal(10, twice);
            // Plain carries no ClassAspectPointcut, so only the method's own entry appears, even
            // though the aspect is registered for the whole class.
            Assert.Equal(new[] { "plain" }, ClassAspectPointcut.Log);
        }

        [Fact]
        public void ACallOnAnotherThreadLeavesThisCallsChainAndPointcut()
        {
            var tags = new List<string>();
            // The lambdas capture this variable, so by the time First runs they see the instance
            // assigned after registration.
            ClassAspectThreadOrder order = null;
            AOP.Joinpoint(j =>
            {
                j.ForClass<ClassAspectThreadOrder>().Generic.OnBefore(a =>
                {
                    if (a.Method.Name == "First")
                        Task.Run(() => { order.Second(); order.Plain(); }).Wait();
                });
                // Reads the tag from the pointcut of the call this handler runs in. The expected
                // ["second", "first"] shows the nested call did not overwrite First's pointcut,
                // and Plain, which has no pointcut, adds nothing.
                j.ForClass<ClassAspectThreadOrder>().GenericMethodWithPointcut<ClassAspectThreadPointcut>().OnAfter(a => tags.Add(a.PointCut<ClassAspectThreadPointcut>().Tag));
            });

            order = new ClassAspectThreadOrder();
            order.First();

            Assert.Equal(new[] { "second", "first" }, tags);
        }
    }
}
