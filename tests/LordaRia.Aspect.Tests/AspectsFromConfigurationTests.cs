/*
 * Checks advice that runs although this test makes no Joinpoint call: ConfigurationAdvise around
 * ConfigurationOrder, and the every-class ConfigurationEveryClassPointcut on
 * ConfigurationUnregistered. The expected log holds the constructor and before entries for Ship,
 * and only a before entry for Ping. ConfigurationEveryClassPointcut writes nothing from its other
 * hooks.
 */
using System.Collections.Generic;
using LordaRia.Aspect.Interface;
using LordaRia.Aspect.Interface.Args;
using Xunit;

namespace LordaRia.Aspect.Tests
{
    public class ConfigurationPointcut : Pointcut { }

    /// <summary>
    /// Only OnConstructor and OnBefore write to the shared log; the other hooks do nothing, which
    /// keeps the expected list to these entries.
    /// </summary>
    public class ConfigurationAdvise : IAdvise<ConfigurationOrder>
    {
        public void OnValidate(AdviseArgs<ConfigurationOrder> args) { }
        public void OnConstructor(AdviseArgs<ConfigurationOrder> args) { AspectsFromConfigurationTests.Log.Add("constructor"); }
        public void OnBefore(AdviseArgs<ConfigurationOrder> args) { AspectsFromConfigurationTests.Log.Add("before " + args.Method.Name); }
        public void OnAfter(AdviseArgs<ConfigurationOrder> args) { }
        public AdviseExceptionReturn OnException(AdviseExceptionArg<ConfigurationOrder> args) { return AdviseExceptionReturn.Throw; }
        public void OnFinally(AdviseArgs<ConfigurationOrder> args) { }
    }

    /// <summary>
    /// Implements IAdvise&lt;AOPContext&gt;, the common base type, so its args give the target only
    /// as an AOPContext and the advice is not tied to one class.
    /// </summary>
    public class ConfigurationEveryClassPointcut : Pointcut, IAdvise<AOPContext>
    {
        public void OnValidate(AdviseArgs<AOPContext> args) { }
        public void OnConstructor(AdviseArgs<AOPContext> args) { }
        public void OnBefore(AdviseArgs<AOPContext> args) { AspectsFromConfigurationTests.Log.Add("every " + args.Method.Name); }
        public void OnAfter(AdviseArgs<AOPContext> args) { }
        public AdviseExceptionReturn OnException(AdviseExceptionArg<AOPContext> args) { return AdviseExceptionReturn.Throw; }
        public void OnFinally(AdviseArgs<AOPContext> args) { }
    }

    [Interceptable]
    public class ConfigurationOrder : AOPContext
    {
        [ConfigurationPointcut]
        public void Ship() { }
    }

    [Interceptable]
    public class ConfigurationUnregistered : AOPContext
    {
        [ConfigurationEveryClassPointcut]
        public void Ping() { }
    }

    public class AspectsFromConfigurationTests
    {
        /// <summary>
        /// Static, so the advice classes can write to it without a reference to the test instance.
        /// It is never cleared, so this test expects to be its only writer.
        /// </summary>
        public static readonly List<string> Log = new List<string>();

        [Fact]
        public void AspectsDeclaredInTheConfigurationFileRunWithoutJoinpoint()
        {
            var order = new ConfigurationOrder();
            order.Ship();
            var unregistered = new ConfigurationUnregistered();
            unregistered.Ping();

            Assert.Equal(new[] { "constructor", "before Ship", "every Ping" }, Log);
        }
    }
}
