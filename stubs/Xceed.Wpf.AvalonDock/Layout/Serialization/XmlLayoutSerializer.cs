// Part of the AvalonDock stand-in (see DockingManager.cs): writes and reads which panes are shown.
// The layout file lists the shown panes by ContentId, in the order the manager holds them:
//   <Layout>
//     <Pane ContentId="GraphView" />
//     <Pane ContentId="EventView" />
//   </Layout>
// Reading it creates the panes anew, shows those listed and hides the others.
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace Xceed.Wpf.AvalonDock.Layout.Serialization
{
    public class XmlLayoutSerializer
    {
        public XmlLayoutSerializer(DockingManager manager)
        {
            this.Manager = manager;
        }

        /// <summary>
        /// Raised for each pane read from the file; a handler may replace its content.
        /// </summary>
        public event EventHandler<LayoutSerializationCallbackEventArgs> LayoutSerializationCallback;

        public DockingManager Manager { get; private set; }

        public void Serialize(string filepath)
        {
            var panes = this.Manager.LayoutItems
                .Where(item => item.Visibility == Visibility.Visible && item.ContentId != null)
                .Select(item => new XElement("Pane", new XAttribute("ContentId", item.ContentId)));
            new XDocument(new XElement("Layout", panes)).Save(filepath);
        }

        public void Deserialize(string filepath)
        {
            using (var stream = File.OpenRead(filepath))
            {
                this.Deserialize(stream);
            }
        }

        public void Deserialize(Stream stream)
        {
            var shownContentIds = XDocument.Load(stream).Root.Elements("Pane")
                .Select(pane => (string)pane.Attribute("ContentId")).ToList();

            this.Manager.CreateLayoutItems();
            foreach (var item in this.Manager.LayoutItems)
            {
                var isShown = shownContentIds.Contains(item.ContentId);
                if (isShown && this.LayoutSerializationCallback != null)
                {
                    var args = new LayoutSerializationCallbackEventArgs(item.ContentId, item.DataContext);
                    this.LayoutSerializationCallback(this, args);
                    item.DataContext = args.Content;
                }

                item.SetCurrentValue(UIElement.VisibilityProperty, isShown ? Visibility.Visible : Visibility.Collapsed);
            }
        }
    }

    public class LayoutSerializationCallbackEventArgs : EventArgs
    {
        public LayoutSerializationCallbackEventArgs(string contentId, object content)
        {
            this.ContentId = contentId;
            this.Content = content;
        }

        public string ContentId { get; private set; }

        public object Content { get; set; }
    }
}
