/*
 * Setting a tumbler column's SelectedIndex raises SelectedIndexChanged, then PropertyChanged for
 * SelectedIndex and for SelectedValue, in that order. This happens on every assignment, even one
 * that repeats the current value.
 */
using System.Collections.Generic;
using ObleRen.Controls;
using Xunit;

namespace ThopEasyPlus.Tests.Controls
{
    public class TumblerColumnTests
    {
        [Fact]
        public void SelectedIndex_RaisesTheChangeAndBothBindingsEvenWhenUnchanged()
        {
            // No items: TumblerItem holds a WPF brush, which Mono cannot load.
            var column = new TumblerColumn(null);
            int changed = 0;
            var raised = new List<string>();
            column.SelectedIndexChanged += (sender, args) => changed++;
            column.PropertyChanged += (sender, args) => raised.Add(args.PropertyName);

            column.SelectedIndex = 1;
            // The same value a second time: the expected counts of two changes and four
            // notifications show this assignment is not skipped.
            column.SelectedIndex = 1;

            Assert.Equal(2, changed);
            Assert.Equal(new[] { "SelectedIndex", "SelectedValue", "SelectedIndex", "SelectedValue" }, raised);
        }
    }
}
