/*
 * Code-behind for the graph view. When a reset-layout command is performed successfully, it clears
 * the plot's model. Its registration for that command follows the view's load lifecycle, so an
 * unloaded view receives no resets.
 */
using System.Windows;
using System.Windows.Controls;
using Meltenex.Infrastructure.Commanding;
using CommonServiceLocator;
using OxyPlot;
using ThopEasyPlus.Pane;

namespace ThopEasyPlus.GraphView
{
    public partial class GraphView : UserControl, ICommandPerformRegistrar<ResetLayoutCommandData>
    {
        private readonly ICommandHandler commandHandler;

        public GraphView()
        {
            InitializeComponent();
            Unloaded += OnUnloaded;
            commandHandler = ServiceLocator.Current.GetInstance<ICommandHandler>();
            // Registered on construction; removed while the view is unloaded and registered
            // again when it is loaded once more.
            commandHandler.AddRegistrar(this);
        }

        /// <summary>
        /// Returns the incoming success flag unchanged; only on success is the model set to null,
        /// which empties the plot until a new model is assigned.
        /// </summary>
        public bool OnPerform(ResetLayoutCommandData commandData, object commandParameter,
                              bool commandPerformSuccess)
        {
            bool result = commandPerformSuccess;

            if (result)
            {
                PlotView.Model = null;
            }

            return result;
        }

        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            commandHandler.RemoveRegistrar(this);
            // The Loaded handler is attached only after an unload and removes itself when it runs,
            // so each unload/load cycle registers exactly once without stacking handlers.
            Loaded += OnReloaded;
        }

        private void OnReloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            Loaded -= OnReloaded;
            commandHandler.AddRegistrar(this);
        }
    }
}
