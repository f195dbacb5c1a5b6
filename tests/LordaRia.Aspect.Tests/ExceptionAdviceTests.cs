/*
 * Checks the three answers an exception advice can give for ExceptionAccount's marked methods.
 * Throw lets the method's own exception reach the caller, SupressAndContinueInvoke yields null,
 * and SupressAndCancelInvoke yields the AlterResult value. Runs reaching 3 shows that each body
 * ran once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LordaRia.Aspect.Interface;
using LordaRia.Aspect.Interface.Args;
using Xunit;

namespace LordaRia.Aspect.Tests
{
    public class ExceptionPointcut : Pointcut { }

    [Interceptable]
    public class ExceptionAccount : AOPContext
    {
        public int Runs { get; private set; }

        [ExceptionPointcut]
        public string Throw() { Runs++; throw new InvalidOperationException("own", new IOException()); }

        [ExceptionPointcut]
        public string Continue() { Runs++; throw new IOException(); }

        [ExceptionPointcut]
        public string Cancel() { Runs++; throw new IOException(); }
    }

    public class ExceptionAdviceTests
    {
        [Fact]
        public void ExceptionAdviceDecidesWhatTheCallerGets()
        {
            var caught = new List<string>();
            AOP.Joinpoint(j => j.ForClass<ExceptionAccount>().GenericMethodWithPointcut<ExceptionPointcut>().OnException(a =>
            {
                // For Throw the expected log holds only the InvalidOperationException entry, so
                // the IOException set as its inner exception does not trigger the IOException
                // handler.
                a.Catch<IOException>(e => caught.Add("io " + a.Method.Name))
                 .Catch<InvalidOperationException>(e => caught.Add("invalid " + a.Method.Name));
                if (a.Method.Name == "Continue")
                    return AdviseExceptionReturn.SupressAndContinueInvoke;
                if (a.Method.Name == "Throw")
                    return AdviseExceptionReturn.Throw;
                // Reached only for Cancel, which returns this value to its caller.
                a.AlterResult = "altered";
                return AdviseExceptionReturn.SupressAndCancelInvoke;
            }));

            var account = new ExceptionAccount();
            Assert.Equal("own", Assert.Throws<InvalidOperationException>(() => account.Throw()).Message);
            Assert.Null(account.Continue());
            Assert.Equal("altered", account.Cancel());

            Assert.Equal(3, account.Runs);
            Assert.Equal(new[] { "invalid Throw", "io Continue", "io Cancel" }, caught);
        }
    }
}
