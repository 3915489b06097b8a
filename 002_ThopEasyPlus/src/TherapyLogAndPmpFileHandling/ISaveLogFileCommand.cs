/*
 * Gives the command with SaveLogFileCommandData its own interface type, adding no members.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    public interface ISaveLogFileCommand : ICommand<SaveLogFileCommandData>
    {
    }
}
