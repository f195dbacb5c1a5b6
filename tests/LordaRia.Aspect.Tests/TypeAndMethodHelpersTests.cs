/*
 * Checks the type and method helpers that advice can call, all driven from HelperOrder's generic
 * before-advice. ForThisType runs its action when the target is of the given type and Else
 * otherwise. In a chain of ForThisType calls, only the first match runs. ForThisMethod matches by
 * method name, TryConvert().To runs only when the target converts, and Execute runs its action on
 * the target.
 */
using System;
using System.Collections.Generic;
using LordaRia.Aspect.Interface;
using Xunit;

namespace LordaRia.Aspect.Tests
{
    public interface IHelperPriced { }

    public class HelperOther : AOPContext { }

    [Interceptable]
    public class HelperOrder : AOPContext, IHelperPriced
    {
        public void Pack() { }

        public void Pack(int count) { }

        public void Ship() { }
    }

    public class TypeAndMethodHelpersTests
    {
        [Fact]
        public void HelpersRunTheActionOnAMatchAndElseOtherwise()
        {
            var log = new List<string>();
            AOP.Joinpoint(j => j.ForClass<HelperOrder>().Generic.OnBefore(a =>
            {
                a.ForThisType<IHelperPriced>(o => log.Add("priced")).Else(o => log.Add("not priced"));
                a.ForThisType<IDisposable>(o => log.Add("disposable")).Else(o => log.Add("not disposable"));
                // HelperOrder is both IHelperPriced and HelperOrder, yet only "first priced" is
                // expected, so later links and Else are skipped once a link matches.
                a.ForThisType<AOPContext>()
                 .ForThisType<IDisposable>(o => log.Add("first disposable"))
                 .ForThisType<IHelperPriced>(o => log.Add("first priced"))
                 .ForThisType<HelperOrder>(o => log.Add("first order"))
                 .Else(o => log.Add("first none"));
                a.ForThisType<AOPContext>().ForThisType<IDisposable>(o => log.Add("disposable")).Else(o => log.Add("none"));
                // Matched by name alone, so for Ship this writes "not pack", the fifth entry
                // checked at the end.
                a.ForThisMethod<HelperOrder>("Pack").Execute(o => log.Add("pack")).Else(o => log.Add("not pack"));
                a.Target.TryConvert().To<HelperOrder>(o => log.Add("order"));
                a.Target.TryConvert().To<HelperOther>(o => log.Add("other"));
                a.Target.Execute(o => log.Add("execute"));
            }));

            var order = new HelperOrder();
            order.Pack();
            Assert.Equal(new[] { "priced", "not disposable", "first priced", "none", "pack", "order", "execute" }, log);

            log.Clear();
            order.Ship();
            Assert.Equal("not pack", log[4]);
        }
    }
}
