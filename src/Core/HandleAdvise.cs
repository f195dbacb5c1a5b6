using LordaRia.Aspect.Interface;
using LordaRia.Aspect.Interface.Args;

namespace LordaRia.Aspect.Core
{
    /// <summary>
    /// One set of static events per TAdvise and TClass pair, shared by every proxy of that pair.
    /// </summary>
    internal static class HandleAdvise<TAdvise, TClass>
                 where TAdvise : IAdvise<TClass>, new()
                 where TClass : AOPContext
    {
        #region Delegates
        private delegate void Advise(AdviseArgs<TClass> args);

        private delegate AdviseExceptionReturn AdviseException(AdviseExceptionArg<TClass> args);
        #endregion

        private static event Advise Constructor;
        private static event Advise Before;
        private static event Advise After;
        private static event AdviseException Exception;
        private static event Advise Finally;

        /// <summary>
        /// Cria o Aspecto e inscreve os seus métodos nos eventos deste par.
        /// </summary>
        internal static TAspect RegisterAspect<TAspect>()
            where TAspect : IAdvise<TClass>, new()
        {
            var advise = new TAspect();
            Constructor += advise.OnConstructor;
            Before += advise.OnBefore;
            After += advise.OnAfter;
            Exception += advise.OnException;
            Finally += advise.OnFinally;
            return advise;
        }

        /// <summary>
        /// Limpa a pilha de Aspectos creada!
        /// </summary>
        public static void ClearAspects()
        {
            // Constructor is not cleared here, so constructor advice survives this call.
            After = null;
            Before = null;
            Exception = null;
            Finally = null;
        }

        /// <summary>
        /// Executa o evento para o escopo Before ( antes de executar )
        /// </summary>
        public static void OnBefore(AdviseArgs<TClass> args)
        {
            if (Before != null)
            {
                // The advice instance is taken from the delegate's target; with several
                // subscribers that is the last one added.
                args.Advise = Before.Target as IAdvise<TClass>;
                Before(args);
            }
        }

        /// <summary>
        /// Executa o evento para o escopo After ( depois de executar )
        /// </summary>
        public static void OnAfter(AdviseArgs<TClass> args)
        {
            if (After != null)
            {
                args.Advise = After.Target as IAdvise<TClass>;
                After(args);
            }
        }

        public static AdviseExceptionReturn OnException(AdviseExceptionArg<TClass> args)
        {
            // With no exception advice, the exception is thrown again.
            var retorno = AdviseExceptionReturn.Throw;
            if (Exception != null)
            {
                args.Advise = Exception.Target as IAdvise<TClass>;
                retorno = Exception(args);
            }
            return retorno;
        }

        /// <summary>
        /// Executa o evento para o escopo Finally ( No Finally do método )
        /// </summary>
        public static void OnFinally(AdviseArgs<TClass> args)
        {
            if (Finally != null)
            {
                args.Advise = Finally.Target as IAdvise<TClass>;
                Finally(args);
            }
        }

        internal static void OnConstructor(AdviseArgs<TClass> args)
        {
            if (Constructor != null)
            {
                args.Advise = Constructor.Target as IAdvise<TClass>;
                // Validation runs before the constructor advice, so a failed check stops that
                // advice.
                Interface.Extends.Validate(args);
                Constructor(args);
            }
        }
    }
}
