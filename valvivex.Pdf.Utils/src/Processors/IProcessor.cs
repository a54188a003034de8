/*
 * Initialize returns the IProcessorInstance that source bytes are later executed on.
 */
namespace valvivex.Pdf.Utils.Processors
{
    public interface IProcessor
    {
        IProcessorInstance Initialize();
    }
}
