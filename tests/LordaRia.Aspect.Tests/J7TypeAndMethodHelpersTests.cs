using System;
using System.Collections.Generic;
using LordaRia.Aspect.Interface;
using Xunit;

namespace LordaRia.Aspect.Tests
{
    public interface IJ7Priced { }

    public class J7Other : AOPContext { }

    [Interceptable]
    public class J7Order : AOPContext, IJ7Priced
    {
        public void Pack() { }

        public void Pack(int count) { }

        public void Ship() { }
    }

    public class J7TypeAndMethodHelpersTests
    {
        [Fact]
        public void HelpersRunTheActionOnAMatchAndElseOtherwise()
        {
            var log = new List<string>();
            AOP.Joinpoint(j => j.ForClass<J7Order>().Generic.OnBefore(a =>
            {
                a.ForThisType<IJ7Priced>(o => log.Add("priced")).Else(o => log.Add("not priced"));
                a.ForThisType<IDisposable>(o => log.Add("disposable")).Else(o => log.Add("not disposable"));
                a.ForThisType<AOPContext>()
                 .ForThisType<IDisposable>(o => log.Add("first disposable"))
                 .ForThisType<IJ7Priced>(o => log.Add("first priced"))
                 .ForThisType<J7Order>(o => log.Add("first order"))
                 .Else(o => log.Add("first none"));
                a.ForThisType<AOPContext>().ForThisType<IDisposable>(o => log.Add("disposable")).Else(o => log.Add("none"));
                a.ForThisMethod<J7Order>("Pack").Execute(o => log.Add("pack")).Else(o => log.Add("not pack"));
                a.Target.TryConvert().To<J7Order>(o => log.Add("order"));
                a.Target.TryConvert().To<J7Other>(o => log.Add("other"));
                a.Target.Execute(o => log.Add("execute"));
            }));

            var order = new J7Order();
            order.Pack();
            Assert.Equal(new[] { "priced", "not disposable", "first priced", "none", "pack", "order", "execute" }, log);

            log.Clear();
            order.Ship();
            Assert.Equal("not pack", log[4]);
        }
    }
}
