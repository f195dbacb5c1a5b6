/*
 * Configuration section that AOP's static constructor reads under the name "aspects"; its Aspects
 * element holds the Aspect entries.
 */
using System.Configuration;

namespace LordaRia.Aspect.Config.Util
{
    public class AspectsSection : ConfigurationSection
    {
        [ConfigurationCollection(typeof(AspectElementCollection), AddItemName = "Aspect")]
        [ConfigurationProperty("Aspects")]
        public AspectElementCollection Aspects
        {
            get { return (AspectElementCollection)this["Aspects"]; }
            set { this["Aspects"] = value; }
        }
    }
}
