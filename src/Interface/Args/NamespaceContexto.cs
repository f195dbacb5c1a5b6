/*
 * Wraps a namespace string. Implicit conversions to and from string let callers use it as text,
 * and outside code creates it only through the string conversion, since the constructor is
 * internal.
 */
using System;

namespace LordaRia.Aspect.Interface.Args
{
    public class NamespaceContexto
    {
        private string mNamespace = string.Empty;
        internal NamespaceContexto(String _namespace)
        {
            mNamespace = _namespace;
        }

        public override string ToString()
        {
            return mNamespace;
        }

        public static implicit operator string(NamespaceContexto nc)
        {
            // A null NamespaceContexto throws NullReferenceException here.
            return nc.ToString();
        }

        public static implicit operator NamespaceContexto(string nc)
        {
            return new NamespaceContexto(nc);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            NamespaceContexto nc = obj as NamespaceContexto;
            // Equal when both wrap the same string, compared ordinally.
            if (nc != null &&
                ToString() == nc.ToString())
            {
                return true;
            }

            return false;
        }
    }
}
