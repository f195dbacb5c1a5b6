using System.Collections.Generic;
using LordaRia.Aspect.Interface;
using Xunit;

namespace LordaRia.Aspect.Tests
{
    public class ChainPointcut : Pointcut { }

    [Interceptable]
    public class ChainOrder : AOPContext
    {
        public static readonly List<string> Log = new List<string>();

        [ChainPointcut]
        public void Pack() { Log.Add("Pack"); }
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

            Assert.Equal(new[] { "class before", "method before", "Pack", "method after", "class after" }, ChainOrder.Log);
        }
    }
}
