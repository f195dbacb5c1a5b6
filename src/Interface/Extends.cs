/*
 * Fluent helpers for AOPContext types and advice arguments. Validate on arguments calls the
 * advise's OnValidate. Validate on an object returns a Validation whose IsTrue throws a given
 * exception type when a predicate fails. TryConvert runs an action only if the object has the
 * target type, and Execute invokes an action on any value.
 */
using System;
using LordaRia.Aspect.Interface.Args;

namespace LordaRia.Aspect.Interface
{
    public static class Extends
    {
        public static void Validate<TClass>(this AdviseArgs<TClass> _this)
            where TClass : AOPContext
        {
            // When that advise is an AspectGeneric, this reaches the lambda set with OnValidate,
            // if any.
            _this.Advise.OnValidate(_this);
        }

        public static Validation<TClass> Validate<TClass>(this TClass _this)
            where TClass : AOPContext
        {
            return new Validation<TClass>(_this);
        }

        public static Convert<T> TryConvert<T>(this T t) where T : AOPContext
        {
            return new Convert<T>(t);
        }

        public static void Execute<T>(this T t, Action<T> action)
        {
            action.Invoke(t);
        }

    }

    public class Convert<TClass> where TClass : AOPContext
    {
        TClass _target;
        public Convert(TClass target)
        {
            _target = target;
        }

        public void To<TClassTo>(Action<TClassTo> action) where TClassTo : AOPContext
        {
            var t = _target as TClassTo;

            // A failed cast is silent: the action is skipped and no exception is raised.
            if (t != null)
                action(t);

        }
    }

    public class Validation<TClass>
        where TClass : AOPContext
    {
        TClass target;

        internal Validation(TClass t)
        {
            this.target = t;
        }

        /// <summary>
        /// TExceptionThrow must have a parameterless constructor, so the thrown exception carries no
        /// message.
        /// </summary>
        public void IsTrue<TExceptionThrow>(Func<TClass, bool> func)
            where TExceptionThrow : Exception, new()
        {
            if (func(target) == false)
                throw new TExceptionThrow();
        }
    }
}
