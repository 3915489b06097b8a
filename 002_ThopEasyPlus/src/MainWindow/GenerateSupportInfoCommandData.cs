/*
 * Data for the generate-support-info command: the paths of files to compress, plus the success
 * flags that ICommandData requires.
 */
using System.Collections.Generic;
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.MainWindow
{
    public class GenerateSupportInfoCommandData : ICommandData
    {
        public GenerateSupportInfoCommandData()
        {
            // Starts as an empty list so callers can add paths without a null check; the setter
            // can still replace it.
            FilesToCompress = new List<string>();
        }

        public IList<string> FilesToCompress { get; set; }

        #region ICommandData Members

        public bool CanExecuteSuccess { get; set; }

        public bool ExecuteSuccess { get; set; }

        #endregion
    }
}
