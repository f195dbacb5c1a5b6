using System;
using LordaRia.Aspect.Interface;
using Xunit;

namespace LordaRia.Aspect.Tests
{
    public class J8Pointcut : Pointcut { }

    [Interceptable]
    public class J8Order : AOPContext { }

    public class J8ConflictingAspectsTests
    {
        [Fact]
        public void RegisteringTheSameClassAndPointcutTwiceThrows()
        {
            AOP.Joinpoint(j => j.ForClass<J8Order>().GenericMethodWithPointcut<J8Pointcut>());

            var thrown = Assert.Throws<Exception>(() => AOP.Joinpoint(j => j.ForClass<J8Order>().GenericMethodWithPointcut<J8Pointcut>()));

            Assert.Contains("ASPECTOS CONFLITANTES", thrown.Message);
            Assert.Contains(typeof(J8Order).FullName + " - " + typeof(J8Pointcut).FullName, thrown.Message);
        }
    }
}
