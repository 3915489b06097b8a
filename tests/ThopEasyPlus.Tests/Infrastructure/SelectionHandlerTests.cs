/*
 * Checks that SelectionHandler forwards a selection from one registered view to the others. It
 * also checks that GetSelectedObject is answered by a registered view other than the one asking.
 * Each View records what it is sent and returns its own Selected value.
 */
using System.Collections.Generic;
using Meltenex.Infrastructure.Selection;
using Xunit;

namespace ThopEasyPlus.Tests.Infrastructure
{
    public class SelectionHandlerTests
    {
        /// <summary>
        /// A view sharing the selected event, as the graph and the event tumbler do.
        /// </summary>
        private class View : ISelectionGetSelectedObject<string>, ISelectionSetSelectedObject<string>
        {
            public readonly List<string> Received = new List<string>();
            public string Selected;

            /// <summary>
            /// Casting through object lets the string field be returned as the generic T; the cast
            /// throws if T does not fit a string.
            /// </summary>
            public T GetSelectedObject<T>(object sender)
            {
                return (T)(object)this.Selected;
            }

            public void SetSelectedObject(object sender, string selectedObject)
            {
                this.Received.Add(selectedObject);
            }
        }

        [Fact]
        public void ASelectionReachesEveryOtherViewAndTheFirstViewAnswersForTheOthers()
        {
            var handler = new SelectionHandler();
            var graph = new View { Selected = "graph" };
            var tumbler = new View { Selected = "tumbler" };
            handler.AddRegistrar(graph);
            handler.AddRegistrar(tumbler);

            // The sender itself is skipped, so only graph receives the value.
            handler.SetSelectedObject(tumbler, "W7");
            // An int does not reach views registered for string selections, so neither view
            // records it.
            handler.SetSelectedObject<object>(graph, 1);

            Assert.Equal(new[] { "W7" }, graph.Received);
            Assert.Empty(tumbler.Received);
            // With no sender the first registered view answers; with graph as sender, graph is
            // passed over and tumbler answers.
            Assert.Equal("graph", handler.GetSelectedObject<string>(null));
            Assert.Equal("tumbler", handler.GetSelectedObject<string>(graph));

            handler.RemoveRegistrar(graph);
            handler.SetSelectedObject(tumbler, "A301");
            Assert.Equal(new[] { "W7" }, graph.Received);
            // After graph is removed, tumbler is the first registrar left and answers a request
            // without a sender.
            Assert.Equal("tumbler", handler.GetSelectedObject<string>(null));
        }
    }
}
