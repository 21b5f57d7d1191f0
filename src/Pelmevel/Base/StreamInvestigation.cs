/*
 * Block copy between the library's streams, with progress start and end marks and the first fault
 * returned as a cause.
 */
namespace Pelmevel.Base
{
    public class StreamInvestigation
    {
        const string ClassName = "StreamInvestigation";

        /// <summary>
        /// Copies every byte of input to output and closes both, also after a fault.
        /// </summary>
        public InfoRet CopyStream(InfoTransfert info, GeneralProposeInputStream input, GeneralProposeOutputStream output)
        {
            info.SetStart();
            if (input.noFault() && output.noFault())
            {
                byte[] buffer = new byte[65536];
                int n;
                // The loop ends when read gives 0 or less, or as soon as a failed write has put
                // the output into a fault.
                while (output.noFault() && (n = input.read(buffer)) > 0)
                    output.write(buffer, 0, n);
            }
            input.close();
            output.close();
            info.SetEnd();
            // When both streams faulted, only the input's fault is linked.
            if (!input.noFault())
                return new InfoRet(ClassName, "CopyStream", input);
            if (!output.noFault())
                return new InfoRet(ClassName, "CopyStream", output);
            return new InfoRet();
        }
    }
}
