/*
 * One Aspect entry of the configuration section, made of four optional string attributes that AOP
 * turns into a wrap. A non-empty UseAspect names one type used as both pointcut and advise;
 * otherwise MethodWithPointcut and UseAdvise name the two types. An empty ForClass means
 * AOPContext, and all names are resolved with Type.GetType.
 */
using System;
using System.Configuration;

namespace LordaRia.Aspect.Config.Util
{
    public class AspectElement : ConfigurationElement
    {
        [ConfigurationProperty("ForClass")]
        public String ForClass
        {
            get { return (String)this["ForClass"]; }
            set { this["ForClass"] = value; }
        }

        [ConfigurationProperty("MethodWithPointcut")]
        public String MethodWithPointcut
        {
            get { return (String)this["MethodWithPointcut"]; }
            set { this["MethodWithPointcut"] = value; }
        }

        [ConfigurationProperty("UseAdvise")]
        public String UseAdvise
        {
            get { return (String)this["UseAdvise"]; }
            set { this["UseAdvise"] = value; }
        }

        [ConfigurationProperty("UseAspect")]
        public String UseAspect
        {
            get { return (String)this["UseAspect"]; }
            set { this["UseAspect"] = value; }
        }
    }
}
