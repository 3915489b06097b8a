/*
 * Declares the generic notifications a data context raises around adding, changing and deleting a
 * data item, in before-and-after pairs, plus one for a cleared table; change notifications carry a
 * field name.
 */
namespace Meltenex.Infrastructure.DataContext
{
    public interface IDataContextNotification
    {
        void NotifyDataAdding<D>(D data);

        void NotifyDataAdded<D>(D data);

        void NotifyDataChanging<D>(D data, string fieldName);

        void NotifyDataChanged<D>(D data, string fieldName);

        void NotifyDataDeleting<D>(D data);

        void NotifyDataDeleted<D>(D data);

        void NotifyDataTableCleared<T>(T table);
    }
}
