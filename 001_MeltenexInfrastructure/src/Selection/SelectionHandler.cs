/*
 * Routes selection get and set requests between registrars, keyed by the selected object's type.
 * AddRegistrar inspects the registrar's runtime interfaces and files it under T once for each
 * ISelectionGetSelectedObject<T> or ISelectionSetSelectedObject<T> it implements, in the matching
 * dictionary; RemoveRegistrar undoes that. GetSelectedObject and SetSelectedObject look up the
 * list for typeof(T) and call each registrar in it except the sender, from newest to oldest.
 * Lookup is by exact type, so a registrar filed under a base type is not consulted for a derived
 * T.
 */
namespace Meltenex.Infrastructure.Selection
{
    using System;
    using System.Collections.Generic;

    public class SelectionHandler : ISelectionHandler
    {
        /// <summary>
        /// Selected-object type to the registrars that can supply it, in the order they were added.
        /// </summary>
        private readonly IDictionary<Type, IList<ISelectionRegistrarBase>> getSelectedObjectDataTypeToRegistrarDictionary =
            new Dictionary<Type, IList<ISelectionRegistrarBase>>();

        /// <summary>
        /// Selected-object type to the registrars to tell when it is set.
        /// </summary>
        private readonly IDictionary<Type, IList<ISelectionRegistrarBase>> setSelectedObjectDataTypeToRegistrarDictionary =
            new Dictionary<Type, IList<ISelectionRegistrarBase>>();

        #region ISelectionHandler Members

        public void AddRegistrar(ISelectionRegistrarBase registrar)
        {
            var registrarType = registrar.GetType();

            // GetInterfaces covers inherited interfaces too, so a registrar implementing, for
            // example, the get interface for two types is filed under both.
            foreach (var intf in registrarType.GetInterfaces())
            {
                if (!intf.IsGenericType)
                {
                    continue;
                }

                // The type stays null for interfaces whose argument count is not one, but those
                // can never match the two one-argument definitions below, so null is never used as
                // a key.
                Type selectedObjectType = null;
                var genericTypeParameters = intf.GetGenericArguments();
                if (genericTypeParameters.Length == 1)
                {
                    selectedObjectType = genericTypeParameters[0];
                }

                var genericTypeDefinition = intf.GetGenericTypeDefinition();
                if (genericTypeDefinition == typeof(ISelectionGetSelectedObject<>))
                {
                    this.AddRegistrar(this.getSelectedObjectDataTypeToRegistrarDictionary, registrar, selectedObjectType);
                }
                else
                {
                    if (genericTypeDefinition == typeof(ISelectionSetSelectedObject<>))
                    {
                        this.AddRegistrar(this.setSelectedObjectDataTypeToRegistrarDictionary, registrar, selectedObjectType);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors AddRegistrar, finding the same closed interfaces from the runtime type, so it
        /// must be given the instance that was added.
        /// </summary>
        public void RemoveRegistrar(ISelectionRegistrarBase registrar)
        {
            var registrarType = registrar.GetType();

            foreach (var intf in registrarType.GetInterfaces())
            {
                if (!intf.IsGenericType)
                {
                    continue;
                }

                Type selectedObjectType = null;
                var genericTypeParameters = intf.GetGenericArguments();
                if (genericTypeParameters.Length == 1)
                {
                    selectedObjectType = genericTypeParameters[0];
                }

                var genericTypeDefinition = intf.GetGenericTypeDefinition();
                if (genericTypeDefinition == typeof(ISelectionGetSelectedObject<>))
                {
                    this.RemoveRegistrar(this.getSelectedObjectDataTypeToRegistrarDictionary, registrar, selectedObjectType);
                }
                else
                {
                    if (genericTypeDefinition == typeof(ISelectionSetSelectedObject<>))
                    {
                        this.RemoveRegistrar(this.setSelectedObjectDataTypeToRegistrarDictionary, registrar, selectedObjectType);
                    }
                }
            }
        }

        /// <summary>
        /// Returns default(T) when nothing is filed under typeof(T), or when every filed registrar
        /// is the sender.
        /// </summary>
        public T GetSelectedObject<T>(object sender)
        {
            T result = default(T);

            var selectedObjectDataType = typeof(T);

            if (this.getSelectedObjectDataTypeToRegistrarDictionary.ContainsKey(selectedObjectDataType))
            {
                var registrarList = this.getSelectedObjectDataTypeToRegistrarDictionary[selectedObjectDataType];
                // Each qualifying registrar is called and overwrites result, so the earliest-added
                // one wins. Example: with A then B added, B is asked first, then A, and A's answer
                // is returned.
                for (var i = registrarList.Count - 1; i >= 0; i--)
                {
                    var selectionGetSelectedObject = registrarList[i] as ISelectionGetSelectedObject<T>;

                    // Skipping the sender keeps a registrar from being asked to answer its own
                    // request.
                    if (selectionGetSelectedObject != null && !ReferenceEquals(selectionGetSelectedObject, sender))
                    {
                        result = selectionGetSelectedObject.GetSelectedObject<T>(sender);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Broadcasts the new selection to each set-registrar filed under typeof(T) except the
        /// sender; nothing happens when none is filed.
        /// </summary>
        public void SetSelectedObject<T>(object sender, T selectedObject)
        {
            var selectedObjectDataType = typeof(T);

            if (this.setSelectedObjectDataTypeToRegistrarDictionary.ContainsKey(selectedObjectDataType))
            {
                var registrarList = this.setSelectedObjectDataTypeToRegistrarDictionary[selectedObjectDataType];
                // Walking the list backwards means a registrar that removes itself during its
                // callback does not cause the next one to be skipped.
                for (var i = registrarList.Count - 1; i >= 0; i--)
                {
                    var selectionSetSelectedObject = registrarList[i] as ISelectionSetSelectedObject<T>;

                    if (selectionSetSelectedObject != null && !ReferenceEquals(selectionSetSelectedObject, sender))
                    {
                        selectionSetSelectedObject.SetSelectedObject(sender, selectedObject);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Creates a type's list on first use, then appends; adding the same registrar twice stores
        /// it twice, so it is then called twice per request.
        /// </summary>
        private void AddRegistrar(IDictionary<Type, IList<ISelectionRegistrarBase>> dictionary, ISelectionRegistrarBase registrar, Type selectedObjectType)
        {
            IList<ISelectionRegistrarBase> registrarList;
            if (!dictionary.ContainsKey(selectedObjectType))
            {
                registrarList = new List<ISelectionRegistrarBase>();
                dictionary.Add(selectedObjectType, registrarList);
            }
            else
            {
                registrarList = dictionary[selectedObjectType];
            }

            registrarList.Add(registrar);
        }

        /// <summary>
        /// Removes one occurrence of the registrar and drops the type's entry once its list is
        /// empty, so Get and Set find nothing for that type; an unknown registrar or type is
        /// ignored.
        /// </summary>
        private void RemoveRegistrar(IDictionary<Type, IList<ISelectionRegistrarBase>> dictionary, ISelectionRegistrarBase registrar, Type selectedObjectType)
        {
            if (dictionary.ContainsKey(selectedObjectType))
            {
                var registrarList = dictionary[selectedObjectType];
                if (registrarList.Contains((registrar)))
                {
                    registrarList.Remove(registrar);
                }

                if (registrarList.Count == 0)
                {
                    dictionary.Remove(selectedObjectType);
                }
            }
        }
    }
}
