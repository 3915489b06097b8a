/*
 * Provides a command base for checkable tools whose checked state lives in the command data object
 * rather than in the tool. CanPerform always allows running and, as a side effect, raises a change
 * notification for IsChecked so bound controls refresh. When a tool is exclusive and is run from a
 * ribbon toggle button inside a ribbon group, PrePerform unchecks every other checked toggle
 * button in that group and executes its command. The result is radio-button behaviour within one
 * group.
 */
namespace Meltenex.Infrastructure.Commanding
{
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Windows;

    using log4net;

    using System.Windows.Controls.Ribbon;

    using Meltenex.Infrastructure.WpfHelpers;

    public class ToolBase<TD> : CommandBase<TD>, ITool<TD> where TD : IToolData, new()
    {
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ToolBase(ICommandHandler commandHandler)
            : base(commandHandler)
        {
        }

        #region ITool Members

        /// <summary>
        /// Reads and writes pass straight through to CommandData.IsChecked; the tool keeps no flag
        /// of its own.
        /// </summary>
        public bool IsChecked
        {
            get { return this.CommandData.IsChecked; }
            set { this.CommandData.IsChecked = value; }
        }

        public bool IsExclusive { get; set; }

        #endregion

        #region ICommandBase Members

        public override bool CanPerform(object parameter)
        {
            // Each time the tool is asked whether it can perform, bound toggles are told to
            // re-read IsChecked.
            this.RaisePropertyChanged(() => this.IsChecked);

            return true;
        }

        public override bool PrePerform(object parameter)
        {
            // Nothing happens unless the parameter is a RibbonToggleButton whose direct Parent is
            // a RibbonGroup; any other parameter skips the sweep.
            if (this.IsExclusive)
            {
                var ribbonToggleButton = parameter as RibbonToggleButton;
                if (ribbonToggleButton != null)
                {
                    var ribbonGroup = ribbonToggleButton.Parent as RibbonGroup;
                    if (ribbonGroup != null)
                    {
                        foreach (RibbonToggleButton ribbonToggleButtonControl in ribbonGroup.FindVisualChildren<RibbonToggleButton>())
                        {
                            // The clicked button itself is skipped so its new checked state is not
                            // undone.
                            if (!ReferenceEquals(ribbonToggleButtonControl, ribbonToggleButton))
                            {
                                if (ribbonToggleButtonControl.IsChecked == true)
                                {
                                    ribbonToggleButtonControl.IsChecked = false;
                                    // The other button's command runs with a null parameter; if
                                    // that command is a ToolBase, its PrePerform then finds no
                                    // button and skips the sweep, so this does not recurse.
                                    ribbonToggleButtonControl.Command.Execute(null);
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        #endregion
    }
}
