/*
 * Adds per-column validation messages and a disposal flag to the MVVM Light view model base.
 * Subclasses record messages with AddError and RemoveError, and WPF reads them through the
 * IDataErrorInfo indexer and Error. Dispose only marks the object as disposed.
 */
namespace Meltenex.Infrastructure.WpfHelpers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using GalaSoft.MvvmLight;

    public class ViewModelBaseDisposable : ViewModelBase, IDisposable, IDataErrorInfo
    {
        /// <summary>
        /// Maps a column name to its message text. Several messages for one column are joined into
        /// one string with newlines.
        /// </summary>
        private readonly IDictionary<string, string> dataColumnToErrorDictionary = new Dictionary<string, string>();

        private bool isDisposed;

        ~ViewModelBaseDisposable()
        {
            this.Dispose(false);
        }

        public bool IsDisposed
        {
            get
            {
                return this.isDisposed;
            }
        }

        #region IDataErrorInfo Members

        public virtual string Error
        {
            get
            {
                string errorText = string.Empty;
                // Distinct drops repeated texts. For example, A→"x", B→"x" and C→"y" yield "x" and
                // "y", each followed by a newline. When any error exists, the result ends with a
                // newline.
                foreach (string error in this.dataColumnToErrorDictionary.Values.Distinct())
                {
                    errorText += error + Environment.NewLine;
                }
                return errorText;
            }
        }

        public virtual bool HasErrors
        {
            get
            {
                // True as soon as any column has an entry, even one whose text is empty.
                return this.dataColumnToErrorDictionary.Count > 0;
            }
        }

        public virtual string this[string columnName]
        {
            get
            {
                // Columns with no entry return an empty string, which WPF treats as valid.
                string error = string.Empty;
                if (this.dataColumnToErrorDictionary.ContainsKey(columnName))
                {
                    error = this.dataColumnToErrorDictionary[columnName];
                }
                return error;
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            // SuppressFinalize skips the finalizer, which would otherwise call Dispose(false)
            // again later.
            GC.SuppressFinalize(this);
        }

        #endregion

        public void DumpErrorContentsToConsole()
        {
            foreach (var pair in this.dataColumnToErrorDictionary)
            {
                Console.WriteLine("{0}: {1}", pair.Key, pair.Value);
                Console.Out.Flush();
            }
        }

        protected void RemoveError(string columnName)
        {
            if (this.dataColumnToErrorDictionary.ContainsKey(columnName))
            {
                this.dataColumnToErrorDictionary.Remove(columnName);
            }
        }

        /// <summary>
        /// For example, AddError("Name", "Required") followed by AddError("Name", "Too long")
        /// stores "Required", a newline, then "Too long".
        /// </summary>
        protected void AddError(string columnName, string error)
        {
            if (this.dataColumnToErrorDictionary.ContainsKey(columnName))
            {
                string errorText = this.dataColumnToErrorDictionary[columnName];
                errorText += Environment.NewLine;
                errorText += error;
                this.dataColumnToErrorDictionary[columnName] = errorText;
                return;
            }
            this.dataColumnToErrorDictionary.Add(columnName, error);
        }

        /// <summary>
        /// Only sets the flag. Overrides can release their own resources, and IsDisposed lets
        /// callers detect an object that has already been disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.isDisposed)
            {
                this.isDisposed = true;
            }
        }
    }
}
