/*
 * Checks lambda advice on LambdaOrder. The Generic handlers run for every method, whether marked
 * or not. The OnException handler registered through GenericMethodWithPointcut runs only for Fail,
 * the method carrying LambdaPointcut.
 */
using System;
using System.Collections.Generic;
using LordaRia.Aspect.Interface;
using LordaRia.Aspect.Interface.Args;
using Xunit;

namespace LordaRia.Aspect.Tests
{
    public class LambdaPointcut : Pointcut { }

    [Interceptable]
    public class LambdaOrder : AOPContext
    {
        public int Count() { return 1; }

        [LambdaPointcut]
        public string Fail() { throw new InvalidOperationException(); }
    }

    public class AdviceFromLambdasTests
    {
        [Fact]
        public void GenericRunsForEveryMethodAndPointcutLambdasForMarkedOnes()
        {
            var log = new List<string>();
            AOP.Joinpoint(j =>
            {
                j.ForClass<LambdaOrder>().Generic.OnBefore(a => log.Add("before " + a.Method.Name));
                j.ForClass<LambdaOrder>().Generic.OnAfter(a => log.Add("after " + a.Method.Name));
                j.ForClass<LambdaOrder>().GenericMethodWithPointcut<LambdaPointcut>().OnException(a =>
                {
                    log.Add("exception " + a.Method.Name);
                    // Suppressing without setting AlterResult makes Fail return null, and the
                    // generic OnAfter still runs after the exception handler.
                    return AdviseExceptionReturn.SupressAndContinueInvoke;
                });
            });

            var order = new LambdaOrder();
            Assert.Equal(1, order.Count());
            Assert.Null(order.Fail());

            Assert.Equal(new[] { "before Count", "after Count", "before Fail", "exception Fail", "after Fail" }, log);
        }
    }
}
