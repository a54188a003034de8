namespace valvivex.CareMap.Core.Processors
{
    /// <summary>
    /// A processor that, when registered in DependencyService, is asked before every other one.
    /// </summary>
    public interface IRetrieveMessageProcessor : IMessageProcessor
    {
    }
}
