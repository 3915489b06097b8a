/*
 * Checks that DataContextBase passes deleting and deleted notifications to a registrar
 * implementing the matching interfaces for the data's type. It also checks that notifications stop
 * once the registrar is removed.
 */
using System.Collections.Generic;
using Meltenex.Infrastructure.DataContext;
using Xunit;

namespace ThopEasyPlus.Tests.Infrastructure
{
    public class DataContextBaseTests
    {
        private class DeleteRegistrar : IDataDeletingRegistrar<string>, IDataDeletedRegistrar<string>
        {
            public readonly List<string> Calls = new List<string>();

            public void OnDataDeleting(string data)
            {
                this.Calls.Add("Deleting " + data);
            }

            public void OnDataDeleted(string data)
            {
                this.Calls.Add("Deleted " + data);
            }
        }

        [Fact]
        public void DeletingAndDeletedReachTheirOwnRegistrarMethodsUntilRemoved()
        {
            var dataContext = new DataContextBase();
            var registrar = new DeleteRegistrar();
            dataContext.AddRegistrar(registrar);

            dataContext.NotifyDataDeleting("a");
            dataContext.NotifyDataDeleted("a");
            // An int is not delivered to a registrar typed for string, so this call adds nothing
            // to Calls.
            dataContext.NotifyDataDeleting(1);
            dataContext.RemoveRegistrar(registrar);
            // After RemoveRegistrar the registrar gets nothing, even data of its own type.
            dataContext.NotifyDataDeleted("b");

            Assert.Equal(new[] { "Deleting a", "Deleted a" }, registrar.Calls);
        }
    }
}
