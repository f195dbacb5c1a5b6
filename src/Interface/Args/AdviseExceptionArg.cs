/*
 * Arguments given to OnException: the base advice arguments with no result, plus the thrown
 * exception. It adds a typed Catch helper and AlterResult, which sets the result.
 */
using System;
using System.Reflection;

namespace LordaRia.Aspect.Interface.Args
{
    public class AdviseExceptionArg<T> : AdviseArgs<T>
    {
        public AdviseExceptionArg(T target, MethodInfo method, object[] input, Exception exception, object pointcut, NamespaceContexto[] namespacesContexto)
            : base(target, method, input, null, pointcut, namespacesContexto)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }

        private Exception captured;

        public AdviseExceptionArg<T> Catch<TException>(Action<TException> action)
            where TException : Exception
        {
            // Once a handler has caught the exception as some type, later Catch calls for that
            // type or its bases are skipped. With an ArgumentNullException,
            // Catch<ArgumentException> runs, and Catch<Exception> after it does not.
            if (captured == null || captured as TException == null)
                if (Exception != null)
                {
                    var ex = Exception as TException;
                    if (ex != null)
                    {
                        captured =  ex;
                        action(ex);
                    }
                }

            return this;
        }

        public object AlterResult { get { return Result; } set { this.Result = value; } }

        Exception InnerException(Exception ex)
        {
            if (ex.InnerException != null)
                return InnerException(ex.InnerException);
            return ex;
        }
    }
}
