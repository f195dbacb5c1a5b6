/*
 * Element collection of the section, keyed by ForClass, so two entries are distinct only if their
 * ForClass differs. The typed indexer, Add, Remove and RemoveAt wrap the base collection's
 * protected members. Enumeration yields AspectElement directly, so AOP can foreach over it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Configuration;

namespace LordaRia.Aspect.Config.Util
{
    public class AspectElementCollection : ConfigurationElementCollection, System.Collections.Generic.IEnumerable<AspectElement>
    {
        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.AddRemoveClearMap; }
        }

        public AspectElement this[int index]
        {
            get { return (AspectElement)this.BaseGet(index); }
            set
            {
                // Replaces in place: an existing element at the index is removed first, then the
                // new one is inserted at that same index.
                if (this.BaseGet(index) != null)
                {
                    this.BaseRemoveAt(index);
                }
                this.BaseAdd(index, value);
            }
        }

        public void Add(AspectElement element) { this.BaseAdd(element); }

        public void Clear() { this.BaseClear(); }

        protected override ConfigurationElement CreateNewElement() { return new AspectElement(); }

        protected override object GetElementKey(ConfigurationElement element) { 
				var item = element as AspectElement;
				// A null ForClass yields an empty-string key.
				return $"{item.ForClass}";
			}

        /// <summary>
        /// Removes by the element's ForClass, the same key GetElementKey uses.
        /// </summary>
        public void Remove(AspectElement element) { this.BaseRemove(element.ForClass); }

        public void Remove(String Nome) { this.BaseRemove(Nome); }

        public void RemoveAt(int index) { this.BaseRemoveAt(index); }

        public new IEnumerator<AspectElement> GetEnumerator()
        {
            var list = new List<AspectElement>();
            // Copies the elements into a list first, so the enumerator walks a snapshot.
            foreach (var item in this.BaseGetAllKeys())
            {
                list.Add(this.BaseGet(item) as AspectElement);
            }

            return list.GetEnumerator();
        }
    }
}
