/*
 * Checks validation advice on ValidatedOrder. OnValidate runs before OnConstructor when an
 * instance is created, and OnBefore calls a.Validate() ahead of each method. Three validation
 * styles each throw their own exception type when their condition fails, so the test can tell
 * which check stopped the call.
 */
using System;
using System.Collections.Generic;
using LordaRia.Aspect.Interface;
using LordaRia.Aspect.Interface.Args;
using Xunit;

namespace LordaRia.Aspect.Tests
{
    [Serializable]
    public class NegativeException : Exception { }

    [Serializable]
    public class TooLargeException : Exception { }

    [Serializable]
    public class UnluckyException : Exception { }

    [Interceptable]
    public class ValidatedOrder : AOPContext
    {
        public static int Initial;

        public ValidatedOrder() { Quantity = Initial; }

        public int Quantity { get; private set; }

        public void Set(int quantity) { Quantity = quantity; }
    }

    public class ValidationTests
    {
        [Fact]
        public void FailedValidationThrowsOutOfCallsAndOfNew()
        {
            var log = new List<string>();
            AOP.Joinpoint(j => j.ForClass<ValidatedOrder>().Generic
                .OnValidate(a =>
                {
                    log.Add("validate");
                    a.Target.Validate().IsTrue<NegativeException>(o => o.Quantity >= 0);
                    a.ForThisType<ValidatedOrder>().Validate<TooLargeException>().IsTrue(o => o.Quantity < 100);
                    new AdviseArgsValid<ValidatedOrder>(a.Target, true).ThrowIsFalse<UnluckyException>(o => o.Quantity != 13);
                })
                .OnConstructor(a => log.Add("constructor"))
                .OnBefore(a => a.Validate()));

            var order = new ValidatedOrder();
            Assert.Equal(new[] { "validate", "constructor" }, log);

            // Set(-1) passes because validation runs before the body, while Quantity is still 0;
            // the next call sees -1 and throws NegativeException.
            order.Set(-1);
            Assert.Throws<NegativeException>(() => order.Set(1));

            // Initial feeds the constructor, so creation itself fails: 100 breaks the < 100 check
            // and 13 breaks the != 13 check.
            ValidatedOrder.Initial = 100;
            Assert.Throws<TooLargeException>(() => new ValidatedOrder());
            ValidatedOrder.Initial = 13;
            Assert.Throws<UnluckyException>(() => new ValidatedOrder());
            // The first two entries come from the successful creation; the remaining entries must
            // hold no "constructor", which shows that failed creations stop before OnConstructor.
            Assert.DoesNotContain("constructor", log.GetRange(2, log.Count - 2));
        }
    }
}
