/*
 * Checks that registering the same class and pointcut pair in two Joinpoint calls throws a plain
 * Exception. Its message carries a fixed marker and the pair's full type names joined by " - ".
 */
using System;
using LordaRia.Aspect.Interface;
using Xunit;

namespace LordaRia.Aspect.Tests
{
    public class ConflictingPointcut : Pointcut { }

    [Interceptable]
    public class ConflictingOrder : AOPContext { }

    public class ConflictingAspectsTests
    {
        [Fact]
        public void RegisteringTheSameClassAndPointcutTwiceThrows()
        {
            AOP.Joinpoint(j => j.ForClass<ConflictingOrder>().GenericMethodWithPointcut<ConflictingPointcut>());

            var thrown = Assert.Throws<Exception>(() => AOP.Joinpoint(j => j.ForClass<ConflictingOrder>().GenericMethodWithPointcut<ConflictingPointcut>()));

            Assert.Contains("ASPECTOS CONFLITANTES", thrown.Message);
            Assert.Contains(typeof(ConflictingOrder).FullName + " - " + typeof(ConflictingPointcut).FullName, thrown.Message);
        }
    }
}
