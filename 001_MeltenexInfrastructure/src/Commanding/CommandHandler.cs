/*
 * Runs command pipelines and lets registrar objects join them, grouped by command data type.
 * AddRegistrar checks which generic registrar interfaces a registrar implements and files it in
 * one of four lists, keyed by that interface's type argument. CanExecuteCommand and ExecuteCommand
 * then look up those lists by the command's data type D. At each stage the command's own method
 * runs first. The matching registrars follow, newest first, and their answers can turn a success
 * into a failure but never back. The outcome is both returned and written onto the command data.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meltenex.Infrastructure.Commanding
{
    public class CommandHandler : ICommandHandler
    {
        /// <summary>
        /// Each map holds the registrars for one stage, keyed by the data type they were declared
        /// for. Each list keeps registration order and is read from its end.
        /// </summary>
        private readonly IDictionary<Type, IList<ICommandRegistrarBase>> commandCanPerformDataTypeToRegistrarDictionary = new Dictionary<Type, IList<ICommandRegistrarBase>>();
        private readonly IDictionary<Type, IList<ICommandRegistrarBase>> commandPrePerformDataTypeToRegistrarDictionary = new Dictionary<Type, IList<ICommandRegistrarBase>>();
        private readonly IDictionary<Type, IList<ICommandRegistrarBase>> commandPerformDataTypeToRegistrarDictionary = new Dictionary<Type, IList<ICommandRegistrarBase>>();
        private readonly IDictionary<Type, IList<ICommandRegistrarBase>> commandPostPerformDataTypeToRegistrarDictionary = new Dictionary<Type, IList<ICommandRegistrarBase>>();

        #region ICommandHandler Members
        /// <summary>
        /// The registrar must not be null, since GetType is called on it. A registrar that
        /// implements several stage interfaces, or one interface for several data types, is filed
        /// once under each pairing. Adding the same registrar twice files it twice, so it then runs
        /// twice in that stage.
        /// </summary>
        public void AddRegistrar(ICommandRegistrarBase registrar)
        {
            Type registrarType = registrar.GetType();
            foreach (Type interfaceType in registrarType.GetInterfaces())
            {
                // Non-generic interfaces, such as the common registrar base interface, are
                // skipped.
                if (interfaceType.IsGenericType == true)
                {
                    Type commandDataType = null;
                    // commandDataType stays null only for interfaces with some other number of
                    // type arguments, and those never match the one-argument definitions compared
                    // below.
                    Type[] genericArguments = interfaceType.GetGenericArguments();
                    if (genericArguments.Length == 1)
                    {
                        commandDataType = genericArguments[0];
                    }
                    Type genericTypeDefinition = interfaceType.GetGenericTypeDefinition();
                    if (genericTypeDefinition.Equals(typeof(ICommandCanPerformRegistrar<>)))
                    {
                        this.AddRegistrar(this.commandCanPerformDataTypeToRegistrarDictionary, registrar, commandDataType);
                    }
                    else if (genericTypeDefinition.Equals(typeof(ICommandPrePerformRegistrar<>)))
                    {
                        this.AddRegistrar(this.commandPrePerformDataTypeToRegistrarDictionary, registrar, commandDataType);
                    }
                    else if (genericTypeDefinition.Equals(typeof(ICommandPerformRegistrar<>)))
                    {
                        this.AddRegistrar(this.commandPerformDataTypeToRegistrarDictionary, registrar, commandDataType);
                    }
                    else if (genericTypeDefinition.Equals(typeof(ICommandPostPerformRegistrar<>)))
                    {
                        this.AddRegistrar(this.commandPostPerformDataTypeToRegistrarDictionary, registrar, commandDataType);
                    }
                } 
                
            }
        }

        /// <summary>
        /// Uses the same interface scan as AddRegistrar to find every list the registrar was filed
        /// in, and removes one occurrence of it from each. A list emptied this way stays in its
        /// map, and the lookups treat it like a missing key.
        /// </summary>
        public void RemoveRegistrar(ICommandRegistrarBase registrar)
        {
            Type registrarType = registrar.GetType();
            foreach (Type interfaceType in registrarType.GetInterfaces())
            {
                if (interfaceType.IsGenericType == true)
                {
                    Type commandDataType = null;
                    Type[] genericArguments = interfaceType.GetGenericArguments();
                    if (genericArguments.Length == 1)
                    {
                        commandDataType = genericArguments[0];
                    }
                    Type genericTypeDefinition = interfaceType.GetGenericTypeDefinition();
                    if (genericTypeDefinition.Equals(typeof(ICommandCanPerformRegistrar<>)))
                    {
                        this.RemoveRegistrar(this.commandCanPerformDataTypeToRegistrarDictionary, registrar, commandDataType);
                    }
                    if (genericTypeDefinition.Equals(typeof(ICommandPrePerformRegistrar<>)))
                    {
                        this.RemoveRegistrar(this.commandPrePerformDataTypeToRegistrarDictionary, registrar, commandDataType);
                    }
                    if (genericTypeDefinition.Equals(typeof(ICommandPerformRegistrar<>)))
                    {
                        this.RemoveRegistrar(this.commandPerformDataTypeToRegistrarDictionary, registrar, commandDataType);
                    }
                    if (genericTypeDefinition.Equals(typeof(ICommandPostPerformRegistrar<>)))
                    {
                        this.RemoveRegistrar(this.commandPostPerformDataTypeToRegistrarDictionary, registrar, commandDataType);
                    }
                } 
                
            }
        }

        #endregion

        /// <summary>
        /// Produces the answer WPF requests through CanExecute. If the command's CanPerform says
        /// false, no registrar is asked. Otherwise registrars are asked newest first, and the first
        /// false ends the loop. For example, with R1, R2 and R3 added in that order, R3 is asked
        /// and then R2; if R2 returns false, R1 is never asked and the result is false.
        /// </summary>
        public bool CanExecuteCommand<D>(ICommandBase<D> commandBase, D commandData, object commandParameter) where D : ICommandData
        {
            bool commandPerformSuccess = commandBase.CanPerform(commandParameter);
            if (commandPerformSuccess == true)
            {
                // The lookup uses the static type argument D, so a registrar declared for a base
                // or related data type is not found here.
                Type commandDataType = typeof(D);

                if (this.commandCanPerformDataTypeToRegistrarDictionary.ContainsKey(commandDataType))
                {
                    IList<ICommandRegistrarBase> registrarList = this.commandCanPerformDataTypeToRegistrarDictionary[commandDataType];

                    int index = registrarList.Count - 1;
                    while (index >= 0)
                    {
                        // The list is keyed by D, so this cast normally succeeds; if it yields
                        // null, the running answer is left unchanged.
                        ICommandCanPerformRegistrar<D> registrar = registrarList[index] as ICommandCanPerformRegistrar<D>;
                        if (registrar != null)
                        {
                            commandPerformSuccess = registrar.OnCanPerform(commandData, commandParameter);
                        }
                        if (commandPerformSuccess == false)
                        {
                            break;
                        }
                        index--;
                    }
                }
            }

            // The answer is stored on the data object so that code holding the data can read the
            // last result.
            commandData.CanExecuteSuccess = commandPerformSuccess;
            return commandPerformSuccess;
        }

        /// <summary>
        /// Runs, in order: PrePerform, the pre-perform registrars, Perform, the perform registrars,
        /// PostPerform, and the post-perform registrars. Unlike CanExecuteCommand, every registrar
        /// in a stage is called even after one reports failure. If any call throws, the later steps
        /// do not run and ExecuteSuccess is not updated.
        /// </summary>
        public bool ExecuteCommand<D>(ICommandBase<D> commandBase, D commandData, object parameter) where D : ICommandData
        {
            Type commandDataType = typeof(D);
            IList<ICommandRegistrarBase> registrarList = null;

            bool prePerformSuccess = commandBase.PrePerform(parameter);
            if (this.commandPrePerformDataTypeToRegistrarDictionary.ContainsKey(commandDataType))
            {
                registrarList = this.commandPrePerformDataTypeToRegistrarDictionary[commandDataType];
                // The list is walked by index from the end, so a registrar that removes itself
                // during its callback does not disturb the entries still to be visited.
                int index = registrarList.Count - 1;
                while (index >= 0)
                {
                    ICommandPrePerformRegistrar<D> registrar = registrarList[index] as ICommandPrePerformRegistrar<D>;
                    if (registrar != null)
                    {
                        // Each registrar receives the running value, so once one returns false the
                        // later ones are told false, and their true cannot restore success. For
                        // example, PrePerform true, then R2 false, then R1 true gives false.
                        if (registrar.OnPrePerform(commandData, parameter, prePerformSuccess) == false)
                        {
                            prePerformSuccess = false;
                        }
                    }
                    index--;
                }
            }

            // Perform runs even after a failed pre-perform stage. It receives the flag and must
            // decide for itself whether to do any work.
            bool performSuccess = commandBase.Perform(parameter, prePerformSuccess);

            // Whatever Perform returned, a failed pre-perform stage forces the perform result to
            // false.
            if (prePerformSuccess == false)
            {
                performSuccess = false;
            }
            
            if (this.commandPerformDataTypeToRegistrarDictionary.ContainsKey(commandDataType))
            {
                registrarList = this.commandPerformDataTypeToRegistrarDictionary[commandDataType];
                int index = registrarList.Count - 1;
                while (index >= 0)
                {
                    ICommandPerformRegistrar<D> registrar = registrarList[index] as ICommandPerformRegistrar<D>;
                    if (registrar != null)
                    {
                        if (registrar.OnPerform(commandData, parameter, performSuccess) == false)
                        {
                            performSuccess = false;
                        }
                    }
                    index--;
                }
            }

            // PostPerform receives the result after the perform registrars have had their say. The
            // post-perform registrars see that same value but cannot change it.
            commandBase.PostPerform(parameter, performSuccess);

            if (this.commandPostPerformDataTypeToRegistrarDictionary.ContainsKey(commandDataType))
            {
                registrarList = this.commandPostPerformDataTypeToRegistrarDictionary[commandDataType];
                int index = registrarList.Count - 1;
                while (index >= 0)
                {
                    ICommandPostPerformRegistrar<D> registrar = registrarList[index] as ICommandPostPerformRegistrar<D>;
                    if (registrar != null)
                    {
                        registrar.OnPostPerform(commandData, parameter, performSuccess);
                    }
                    index--;
                }
            }

            // As with CanExecuteSuccess, the final result is left on the data for later readers.
            commandData.ExecuteSuccess = performSuccess;
            return performSuccess;
        }

        /// <summary>
        /// Creates the list for a data type on first use, then appends to it; duplicates are not
        /// checked.
        /// </summary>
        private void AddRegistrar(IDictionary<Type, IList<ICommandRegistrarBase>> dictionary, ICommandRegistrarBase registrar, Type commandDataType)
        {
            IList<ICommandRegistrarBase> registrarList  = null;
            if (dictionary.ContainsKey(commandDataType) == false)
            {
                registrarList = new List<ICommandRegistrarBase>();
                dictionary.Add(commandDataType, registrarList);
            }
            else
            {
                registrarList = dictionary[commandDataType];
            }
            registrarList.Add(registrar);
        }

        /// <summary>
        /// Does nothing if the type was never registered or the registrar is not in its list.
        /// List.Remove takes out only the first matching entry.
        /// </summary>
        private void RemoveRegistrar(IDictionary<Type, IList<ICommandRegistrarBase>> dictionary, ICommandRegistrarBase registrar, Type commandDataType)
        {
            if (dictionary.ContainsKey(commandDataType))
            {
                IList<ICommandRegistrarBase> registrarList = dictionary[commandDataType];
                if (registrarList != null && registrarList.Contains(registrar))
                {
                    registrarList.Remove(registrar);
                }
            }
        }

    }
}
