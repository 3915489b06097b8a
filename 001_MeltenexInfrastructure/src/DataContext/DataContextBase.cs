/*
 * Lets registrar objects observe data events, grouped by data type. AddRegistrar scans a
 * registrar's generic interfaces and files it in one of seven lists: adding, added, changing,
 * changed, deleting, deleted and table cleared. Each list is keyed by the interface's type
 * argument. Code that changes data calls the matching Notify method, whose generic type argument
 * is the lookup key. Every registrar in that list is then called, newest first. Nothing is
 * returned and no registrar can veto the others, but an exception from one stops the walk, so the
 * registrars after it are not called.
 */
namespace Meltenex.Infrastructure.DataContext
{
    using System;
    using System.Collections.Generic;
using System.Linq;

    public class DataContextBase : IDataContextBase, IDataContextNotification
    {
        #region IDataContextBase Members

        /// <summary>
        /// There are seven maps, one per event kind, each keyed by the type a registrar declared.
        /// For the table-cleared map the key is the table type rather than a row type.
        /// </summary>
        private readonly IDictionary<Type, IList<IDataRegistrarBase>> dataAddingDataTypeToRegistrarDictionary =
        new Dictionary<Type, IList<IDataRegistrarBase>>();

        private readonly IDictionary<Type, IList<IDataRegistrarBase>> dataAddedDataTypeToRegistrarDictionary =
        new Dictionary<Type, IList<IDataRegistrarBase>>();

        private readonly IDictionary<Type, IList<IDataRegistrarBase>> dataChangingDataTypeToRegistrarDictionary =
        new Dictionary<Type, IList<IDataRegistrarBase>>();

        private readonly IDictionary<Type, IList<IDataRegistrarBase>> dataChangedDataTypeToRegistrarDictionary =
        new Dictionary<Type, IList<IDataRegistrarBase>>();

        private readonly IDictionary<Type, IList<IDataRegistrarBase>> dataDeletingDataTypeToRegistrarDictionary =
        new Dictionary<Type, IList<IDataRegistrarBase>>();

        private readonly IDictionary<Type, IList<IDataRegistrarBase>> dataDeletedDataTypeToRegistrarDictionary =
        new Dictionary<Type, IList<IDataRegistrarBase>>();

        private readonly IDictionary<Type, IList<IDataRegistrarBase>> dataTableClearedDataTypeToRegistrarDictionary =
        new Dictionary<Type, IList<IDataRegistrarBase>>();

        /// <summary>
        /// The registrar must not be null, since GetType is called on it. A registrar implementing
        /// both the added and deleted interfaces for one type lands in two maps. One implementing
        /// the added interface for two types lands under two keys of the same map. Adding the same
        /// registrar again appends it again, so it is then notified twice per event.
        /// </summary>
        public void AddRegistrar(IDataRegistrarBase registrar)
        {
            Type registrarType = registrar.GetType();
            foreach (Type interfaceType in registrarType.GetInterfaces())
            {
                if (interfaceType.IsGenericType == true)
                {
                    // dataType stays null only for interfaces with another number of type
                    // arguments, and those cannot match the one-argument definitions tested below.
                    Type dataType = null;
                    Type[] genericArguments = interfaceType.GetGenericArguments();
                    if (genericArguments.Length == 1)
                    {
                        dataType = genericArguments[0];
                    }
                    // Comparing generic type definitions matches every closed form of a registrar
                    // interface, whatever its type argument.
                    Type genericTypeDefinition = interfaceType.GetGenericTypeDefinition();
                    if (genericTypeDefinition.Equals(typeof(IDataAddingRegistrar<>)))
                    {
                        this.AddRegistrar(this.dataAddingDataTypeToRegistrarDictionary, registrar, dataType);
                    }
                    else if (genericTypeDefinition.Equals(typeof(IDataAddedRegistrar<>)))
                    {
                        this.AddRegistrar(this.dataAddedDataTypeToRegistrarDictionary, registrar, dataType);
                    }
                    else if (genericTypeDefinition.Equals(typeof(IDataChangingRegistrar<>)))
                    {
                        this.AddRegistrar(this.dataChangingDataTypeToRegistrarDictionary, registrar, dataType);
                    }
                    else if (genericTypeDefinition.Equals(typeof(IDataChangedRegistrar<>)))
                    {
                        this.AddRegistrar(this.dataChangedDataTypeToRegistrarDictionary, registrar, dataType);
                    } 
                    else if (genericTypeDefinition.Equals(typeof(IDataDeletingRegistrar<>)))
                    {
                        this.AddRegistrar(this.dataDeletingDataTypeToRegistrarDictionary, registrar, dataType);
                    }
                    else if (genericTypeDefinition.Equals(typeof(IDataDeletedRegistrar<>)))
                    {
                        this.AddRegistrar(this.dataDeletedDataTypeToRegistrarDictionary, registrar, dataType);
                    }
                    else if (genericTypeDefinition.Equals(typeof(IDataTableClearedRegistrar<>)))
                    {
                        this.AddRegistrar(this.dataTableClearedDataTypeToRegistrarDictionary, registrar, dataType);
                    } 
                }
            }
        }

        /// <summary>
        /// Mirrors AddRegistrar: every map and key the registrar was filed under loses one
        /// occurrence of it. A list emptied this way stays in its map and behaves like having no
        /// registrations.
        /// </summary>
        public void RemoveRegistrar(IDataRegistrarBase registrar)
        {
            Type registrarType = registrar.GetType();
            foreach (Type interfaceType in registrarType.GetInterfaces())
            {
                if (interfaceType.IsGenericType == true)
                {
                    Type dataType = null;
                    Type[] genericArguments = interfaceType.GetGenericArguments();
                    if (genericArguments.Length == 1)
                    {
                        dataType = genericArguments[0];
                    }
                    Type genericTypeDefinition = interfaceType.GetGenericTypeDefinition();
                    if (genericTypeDefinition.Equals(typeof(IDataAddingRegistrar<>)))
                    {
                        this.RemoveRegistrar(this.dataAddingDataTypeToRegistrarDictionary, registrar, dataType);
                    }
                    else if (genericTypeDefinition.Equals(typeof(IDataAddedRegistrar<>)))
                    {
                        this.RemoveRegistrar(this.dataAddedDataTypeToRegistrarDictionary, registrar, dataType);
                    }
                    else if (genericTypeDefinition.Equals(typeof(IDataChangingRegistrar<>)))
                    {
                        this.RemoveRegistrar(this.dataChangingDataTypeToRegistrarDictionary, registrar, dataType);
                    }
                    else if (genericTypeDefinition.Equals(typeof(IDataChangedRegistrar<>)))
                    {
                        this.RemoveRegistrar(this.dataChangedDataTypeToRegistrarDictionary, registrar, dataType);
                    }
                    else if (genericTypeDefinition.Equals(typeof(IDataDeletingRegistrar<>)))
                    {
                        this.RemoveRegistrar(this.dataDeletingDataTypeToRegistrarDictionary, registrar, dataType);
                    }
                    else if (genericTypeDefinition.Equals(typeof(IDataDeletedRegistrar<>)))
                    {
                        this.RemoveRegistrar(this.dataDeletedDataTypeToRegistrarDictionary, registrar, dataType);
                    }
                    else if (genericTypeDefinition.Equals(typeof(IDataTableClearedRegistrar<>)))
                    {
                        this.RemoveRegistrar(this.dataTableClearedDataTypeToRegistrarDictionary, registrar, dataType);
                    } 
                } 
                
            }
        }

        #endregion

        #region IDataContextNotification Members

        /// <summary>
        /// The key is the static type D, not the runtime type of data. For example,
        /// NotifyDataAdding&lt;object&gt;(item) reaches only registrars declared for object,
        /// whatever item actually is. If no registrar is filed for D, the call does nothing.
        /// </summary>
        public void NotifyDataAdding<D>(D data)
        {
            Type dataType = typeof(D);
            if (this.dataAddingDataTypeToRegistrarDictionary.ContainsKey(dataType))
            {
                IList<IDataRegistrarBase> registrarList = this.dataAddingDataTypeToRegistrarDictionary[dataType];
                // Counting down from the end calls the newest registrar first. It also means a
                // registrar that removes itself during its callback does not disturb the entries
                // still to be visited.
                int counter = registrarList.Count - 1;
                while (counter >= 0)
                {
                    // A null cast result is skipped rather than treated as an error.
                    IDataAddingRegistrar<D> registrar = registrarList[counter] as IDataAddingRegistrar<D>;
                    if (registrar != null)
                    {
                        registrar.OnDataAdding(data);
                    }
                    counter--;
                }
            }
        }

        /// <summary>
        /// Uses the same walk as NotifyDataAdding but reads the after-add list. The two lists are
        /// independent, so a registrar can listen to one without the other, and nothing links a
        /// NotifyDataAdding call to a later NotifyDataAdded call.
        /// </summary>
        public void NotifyDataAdded<D>(D data)
        {
            Type dataType = typeof(D);
            if (this.dataAddedDataTypeToRegistrarDictionary.ContainsKey(dataType))
            {
                IList<IDataRegistrarBase> registrarList = this.dataAddedDataTypeToRegistrarDictionary[dataType];
                int counter = registrarList.Count - 1;
                while (counter >= 0)
                {
                    IDataAddedRegistrar<D> registrar = registrarList[counter] as IDataAddedRegistrar<D>;
                    if (registrar != null)
                    {
                        registrar.OnDataAdded(data);
                    }
                    counter--;
                }
            }
        }

        /// <summary>
        /// fieldName is passed to each registrar unchanged. Nothing checks that it names a member
        /// of D, and null or empty strings pass through as they are.
        /// </summary>
        public void NotifyDataChanging<D>(D data, string fieldName)
        {
            Type dataType = typeof(D);
            if (this.dataChangingDataTypeToRegistrarDictionary.ContainsKey(dataType))
            {
                IList<IDataRegistrarBase> registrarList = this.dataChangingDataTypeToRegistrarDictionary[dataType];
                int counter = registrarList.Count - 1;
                while (counter >= 0)
                {
                    IDataChangingRegistrar<D> registrar = registrarList[counter] as IDataChangingRegistrar<D>;
                    if (registrar != null)
                    {
                        registrar.OnDataChanging(data, fieldName);
                    }
                    counter--;
                }
            }
        }

        /// <summary>
        /// This is the after-change counterpart of NotifyDataChanging and receives the same field
        /// name. It reads its own list, so registrars for the before-change event are not called
        /// here.
        /// </summary>
        public void NotifyDataChanged<D>(D data, string fieldName)
        {
            Type dataType = typeof(D);
            if (this.dataChangedDataTypeToRegistrarDictionary.ContainsKey(dataType))
            {
                IList<IDataRegistrarBase> registrarList = this.dataChangedDataTypeToRegistrarDictionary[dataType];
                int counter = registrarList.Count - 1;
                while (counter >= 0)
                {
                    IDataChangedRegistrar<D> registrar = registrarList[counter] as IDataChangedRegistrar<D>;
                    if (registrar != null)
                    {
                        registrar.OnDataChanged(data, fieldName);
                    }
                    counter--;
                }
            }
        }


        /// <summary>
        /// Registrars hear about the pending deletion before it happens. They can inspect data but
        /// cannot cancel anything, because nothing is returned.
        /// </summary>
        public void NotifyDataDeleting<D>(D data)
        {
            Type dataType = typeof(D);
            if (this.dataDeletingDataTypeToRegistrarDictionary.ContainsKey(dataType))
            {
                IList<IDataRegistrarBase> registrarList = this.dataDeletingDataTypeToRegistrarDictionary[dataType];
                int counter = registrarList.Count - 1;
                while (counter >= 0)
                {
                    IDataDeletingRegistrar<D> registrar = registrarList[counter] as IDataDeletingRegistrar<D>;
                    if (registrar != null)
                    {
                        registrar.OnDataDeleting(data);
                    }
                    counter--;
                }
            }
        }

        /// <summary>
        /// This is the after-delete counterpart. The data object is handed over even though it has
        /// already been removed, so registrars can still read its values.
        /// </summary>
        public void NotifyDataDeleted<D>(D data)
        {
            Type dataType = typeof(D);
            if (this.dataDeletedDataTypeToRegistrarDictionary.ContainsKey(dataType))
            {
                IList<IDataRegistrarBase> registrarList = this.dataDeletedDataTypeToRegistrarDictionary[dataType];
                int counter = registrarList.Count - 1;
                while (counter >= 0)
                {
                    IDataDeletedRegistrar<D> registrar = registrarList[counter] as IDataDeletedRegistrar<D>;
                    if (registrar != null)
                    {
                        registrar.OnDataDeleted(data);
                    }
                    counter--;
                }
            }
        }

        /// <summary>
        /// Keyed by the table type T rather than a row type. A registrar must therefore declare
        /// IDataTableClearedRegistrar for exactly the type the caller passes as T.
        /// </summary>
        public void NotifyDataTableCleared<T>(T table)
        {
            Type dataType = typeof(T);
            if (this.dataTableClearedDataTypeToRegistrarDictionary.ContainsKey(dataType))
            {
                IList<IDataRegistrarBase> registrarList = this.dataTableClearedDataTypeToRegistrarDictionary[dataType];
                int counter = registrarList.Count - 1;
                while (counter >= 0)
                {
                    IDataTableClearedRegistrar<T> registrar = registrarList[counter] as IDataTableClearedRegistrar<T>;
                    if (registrar != null)
                    {
                        registrar.OnTableCleared(table);
                    }
                    counter--;
                }
            }
        }

        #endregion

        /// <summary>
        /// Creates the list for a type on first use, then appends to it; a registrar already in the
        /// list is added again.
        /// </summary>
        private void AddRegistrar(IDictionary<Type, IList<IDataRegistrarBase>> dictionary, IDataRegistrarBase registrar, Type dataType)
        {
            IList<IDataRegistrarBase> registrarList  = null;
            if (dictionary.ContainsKey(dataType) == false)
            {
                registrarList = new List<IDataRegistrarBase>();
                dictionary.Add(dataType, registrarList);
            }
            else
            {
                registrarList = dictionary[dataType];
            }
            registrarList.Add(registrar);
        }

        /// <summary>
        /// Does nothing for an unknown type or a registrar that is not listed. List.Remove takes
        /// out only the first matching entry.
        /// </summary>
        private void RemoveRegistrar(IDictionary<Type, IList<IDataRegistrarBase>> dictionary, IDataRegistrarBase registrar, Type dataType)
        {
            if (dictionary.ContainsKey(dataType))
            {
                IList<IDataRegistrarBase> registrarList = dictionary[dataType];
                if (registrarList != null && registrarList.Contains(registrar))
                {
                    registrarList.Remove(registrar);
                }
            }
        }
    }
}
