/*
 * Registers LogAdvise for Calculator's methods marked with Log, then calls Divide twice: once with
 * ordinary arguments and once with a zero divisor. Each call goes through the advice hooks, which
 * print the method name, its arguments and its result. The zero divisor sends control to
 * OnException, which sets AlterResult and returns SupressAndContinueInvoke, so Main carries on to
 * its last line.
 */
using System;
using LordaRia.Aspect;
using LordaRia.Aspect.Interface;
using LordaRia.Aspect.Interface.Args;

namespace Example
{
    /// <summary>
    /// Marks the methods to log.
    /// </summary>
    public class Log : Pointcut
    {
    }

    /// <summary>
    /// Prints what each advice sees, and turns a DivideByZeroException into the result 0.
    /// </summary>
    public class LogAdvise : IAdvise<Calculator>
    {
        public void OnValidate(AdviseArgs<Calculator> args) { }
        public void OnConstructor(AdviseArgs<Calculator> args) { Console.WriteLine("constructor: " + args.Target.GetType().Name); }
        /// <summary>
        /// string.Join lists the call's arguments, so Divide(10, 2) prints "before Divide(10, 2)".
        /// </summary>
        public void OnBefore(AdviseArgs<Calculator> args) { Console.WriteLine("before " + args.Method.Name + "(" + string.Join(", ", args.Input) + ")"); }
        /// <summary>
        /// args.Result holds the value the method returned, so Divide(10, 2) prints "after Divide =
        /// 5".
        /// </summary>
        public void OnAfter(AdviseArgs<Calculator> args) { Console.WriteLine("after " + args.Method.Name + " = " + args.Result); }
        public void OnFinally(AdviseArgs<Calculator> args) { Console.WriteLine("finally " + args.Method.Name); }

        public AdviseExceptionReturn OnException(AdviseExceptionArg<Calculator> args)
        {
            Console.WriteLine("exception " + args.Method.Name + ": " + args.Exception.GetType().Name);
            args.AlterResult = 0;
            return AdviseExceptionReturn.SupressAndContinueInvoke;
        }
    }

    [Interceptable]
    public class Calculator : AOPContext
    {
        [Log]
        public int Divide(int a, int b) { return a / b; }
    }

    public static class Program
    {
        public static void Main()
        {
            // The chain narrows to Calculator, then to its methods marked [Log], and attaches
            // LogAdvise to them; Divide is the only such method.
            AOP.Joinpoint(j => j.ForClass<Calculator>().MethodWithPointcut<Log>().UseAdvise<LogAdvise>());

            var calculator = new Calculator();
            Console.WriteLine("Divide(10, 2) returned " + calculator.Divide(10, 2));
            Console.WriteLine("Divide(1, 0) returned " + calculator.Divide(1, 0));
        }
    }
}
