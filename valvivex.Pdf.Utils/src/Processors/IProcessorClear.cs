/*
 * Clear returns IProcessorClear, so Execute and repeated Clear calls can chain.
 */
namespace valvivex.Pdf.Utils.Processors
{
    public interface IProcessorClear : IProcessorInstance
    {

        IProcessorClear Clear();
    }
}
