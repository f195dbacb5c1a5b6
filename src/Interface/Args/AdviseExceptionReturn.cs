namespace LordaRia.Aspect.Interface.Args
{
    /// <summary>
    /// Tells the proxy what to do after exception advice. Throw is 0, so it is also the default
    /// value.
    /// </summary>
    public enum AdviseExceptionReturn
    {
        /// <summary>
        /// Envia o retorno do método como exceção chamando a captura no chamador.
        /// </summary>
        Throw = 0,
        /// <summary>
        /// A invocação é cancelada e suprimida a exceção, o retorno do método é fornecido pelo Aspecto atravez do método "AlterResult".
        /// Se o método não alterar o retorno ou fornecer um valor nulo, será avaliado o próximo aspecto.
        /// O suprimento e cancelamento não são válidos caso a exceção seja provocada no método "constructor" utilizando "new" que caracteriza a 
        /// clausura e proximidade do contexto externo.
        /// Será lançado uma exceção caso execute essa funcionalidade quando o contexto é proxy.
        /// </summary>
        SupressAndCancelInvoke = 1,
        /// <summary>
        /// Suprimi a exceção e continua com a execução normal do chamador caso não seja definido um retorno pelo Aspecto atravez 
        /// do método AlterResult, o retorno dos métodos será null, caso contrário o valor deste método substitui o retorno original.
        /// </summary>
        SupressAndContinueInvoke = 2,
    }
}
