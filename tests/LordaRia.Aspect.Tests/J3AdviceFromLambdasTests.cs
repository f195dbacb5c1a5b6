using System;
using System.Collections.Generic;
using LordaRia.Aspect.Interface;
using LordaRia.Aspect.Interface.Args;
using Xunit;

namespace LordaRia.Aspect.Tests
{
    public class J3Pointcut : Pointcut { }

    [Interceptable]
    public class J3Order : AOPContext
    {
        public int Count() { return 1; }

        [J3Pointcut]
        public string Fail() { throw new InvalidOperationException(); }
    }

    public class J3AdviceFromLambdasTests
    {
        [Fact]
        public void GenericRunsForEveryMethodAndPointcutLambdasForMarkedOnes()
        {
            var log = new List<string>();
            AOP.Joinpoint(j =>
            {
                j.ForClass<J3Order>().Generic.OnBefore(a => log.Add("before " + a.Method.Name));
                j.ForClass<J3Order>().Generic.OnAfter(a => log.Add("after " + a.Method.Name));
                j.ForClass<J3Order>().GenericMethodWithPointcut<J3Pointcut>().OnException(a =>
                {
                    log.Add("exception " + a.Method.Name);
                    return AdviseExceptionReturn.SupressAndContinueInvoke;
                });
            });

            var order = new J3Order();
            Assert.Equal(1, order.Count());
            Assert.Null(order.Fail());

            Assert.Equal(new[] { "before Count", "after Count", "before Fail", "exception Fail", "after Fail" }, log);
        }
    }
}
