/*
 * Gives the command with CreateTherapyLogFilesCommandData its own interface type, adding no
 * members.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    public interface ICreateTherapyLogFilesCommand : ICommand<CreateTherapyLogFilesCommandData>
    {
    }
}
