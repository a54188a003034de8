/*
 * Execute takes source bytes and returns an IProcessorClear, and Result is a settable byte array.
 */
namespace valvivex.Pdf.Utils.Processors
{
    public interface IProcessorInstance
    {
        byte[] Result { get; set; }

        IProcessorClear Execute(byte[] source);
    }
}
