using System;
using System.Collections.Generic;
using LordaRia.Aspect.Interface;
using LordaRia.Aspect.Interface.Args;
using Xunit;

namespace LordaRia.Aspect.Tests
{
    [Serializable]
    public class J6NegativeException : Exception { }

    [Serializable]
    public class J6TooLargeException : Exception { }

    [Serializable]
    public class J6UnluckyException : Exception { }

    [Interceptable]
    public class J6Order : AOPContext
    {
        public static int Initial;

        public J6Order() { Quantity = Initial; }

        public int Quantity { get; private set; }

        public void Set(int quantity) { Quantity = quantity; }
    }

    public class J6ValidationTests
    {
        [Fact]
        public void FailedValidationThrowsOutOfCallsAndOfNew()
        {
            var log = new List<string>();
            AOP.Joinpoint(j => j.ForClass<J6Order>().Generic
                .OnValidate(a =>
                {
                    log.Add("validate");
                    a.Target.Validate().IsTrue<J6NegativeException>(o => o.Quantity >= 0);
                    a.ForThisType<J6Order>().Validate<J6TooLargeException>().IsTrue(o => o.Quantity < 100);
                    new AdviseArgsValid<J6Order>(a.Target, true).ThrowIsFalse<J6UnluckyException>(o => o.Quantity != 13);
                })
                .OnConstructor(a => log.Add("constructor"))
                .OnBefore(a => a.Validate()));

            var order = new J6Order();
            Assert.Equal(new[] { "validate", "constructor" }, log);

            order.Set(-1);
            Assert.Throws<J6NegativeException>(() => order.Set(1));

            J6Order.Initial = 100;
            Assert.Throws<J6TooLargeException>(() => new J6Order());
            J6Order.Initial = 13;
            Assert.Throws<J6UnluckyException>(() => new J6Order());
            Assert.DoesNotContain("constructor", log.GetRange(2, log.Count - 2));
        }
    }
}
