/*
 * Checks how CommandBase and CommandHandler run a command's stages together with the registrars
 * added to the handler. TestCommand and Registrar append to one shared list, so the test can
 * assert how the command's own stages and the registrar callbacks interleave. The Registrar's
 * result fields make a chosen stage fail. The tests then read what later stages were handed and
 * what ends up in CommandData.
 */
using System.Collections.Generic;
using Meltenex.Infrastructure.Commanding;
using Xunit;

namespace ThopEasyPlus.Tests.Infrastructure
{
    public class CommandHandlerTests
    {
        /// <summary>
        /// Registrars and commands are typed by this data class, and the tests read
        /// CanExecuteSuccess and ExecuteSuccess from command.CommandData after CanExecute and
        /// Execute.
        /// </summary>
        public class TestData : ICommandData
        {
            public bool CanExecuteSuccess { get; set; }

            public bool ExecuteSuccess { get; set; }
        }

        /// <summary>
        /// Each override records its stage name. Perform and PostPerform also keep the success flag
        /// they were handed, so a test can see what the earlier stages passed on.
        /// </summary>
        private class TestCommand : CommandBase<TestData>
        {
            public readonly List<string> Stages;
            public bool PrePerformResult = true;
            /// <summary>
            /// These stay null until Perform or PostPerform runs, so a false value shows that the
            /// stage did run and was told of a failure.
            /// </summary>
            public bool? PerformSawPrePerform;
            public bool? PostPerformSawPerform;

            public TestCommand(ICommandHandler handler, List<string> stages) : base(handler)
            {
                this.Stages = stages;
            }

            public override bool CanPerform(object parameter)
            {
                this.Stages.Add("CanPerform");
                return true;
            }

            public override bool PrePerform(object parameter)
            {
                this.Stages.Add("PrePerform");
                return this.PrePerformResult;
            }

            public override bool Perform(object parameter, bool prePerformSuccess)
            {
                this.Stages.Add("Perform");
                this.PerformSawPrePerform = prePerformSuccess;
                return true;
            }

            public override void PostPerform(object parameter, bool performSuccess)
            {
                this.Stages.Add("PostPerform");
                this.PostPerformSawPerform = performSuccess;
            }
        }

        /// <summary>
        /// Implements all four registrar interfaces for TestData, so one object joins every stage.
        /// Each result field defaults to true, and a test sets one of them false to make that stage
        /// fail.
        /// </summary>
        private class Registrar : ICommandCanPerformRegistrar<TestData>, ICommandPrePerformRegistrar<TestData>,
            ICommandPerformRegistrar<TestData>, ICommandPostPerformRegistrar<TestData>
        {
            private readonly List<string> stages;
            public bool CanPerformResult = true;
            public bool PrePerformResult = true;
            public bool PerformResult = true;
            public bool? PostPerformSaw;

            public Registrar(List<string> stages)
            {
                this.stages = stages;
            }

            public bool OnCanPerform(TestData commandData, object commandParameter)
            {
                this.stages.Add("OnCanPerform");
                return this.CanPerformResult;
            }

            public bool OnPrePerform(TestData commandData, object commandParameter, bool commandPrePerformSuccess)
            {
                this.stages.Add("OnPrePerform");
                return this.PrePerformResult;
            }

            public bool OnPerform(TestData commandData, object commandParameter, bool commandPerformSuccess)
            {
                this.stages.Add("OnPerform");
                return this.PerformResult;
            }

            public void OnPostPerform(TestData commandData, object commandParameter, bool commandPerformSuccess)
            {
                this.stages.Add("OnPostPerform");
                this.PostPerformSaw = commandPerformSuccess;
            }
        }

        [Fact]
        public void Execute_RunsTheStagesInOrderAndStoresSuccess()
        {
            var stages = new List<string>();
            var handler = new CommandHandler();
            handler.AddRegistrar(new Registrar(stages));
            var command = new TestCommand(handler, stages);

            command.Execute("parameter");

            // Execute does not go through CanPerform, and each registrar callback runs right after
            // the command's own stage of the same name.
            Assert.Equal(new[] { "PrePerform", "OnPrePerform", "Perform", "OnPerform", "PostPerform", "OnPostPerform" }, stages);
            Assert.True(command.CommandData.ExecuteSuccess);
        }

        [Fact]
        public void Execute_AFailingPrePerformOrPerformRegistrar_FailsTheLaterStages()
        {
            var stages = new List<string>();
            var handler = new CommandHandler();
            // Only the registrar's pre-perform result is false; the command's own PrePerform still
            // returns true.
            var registrar = new Registrar(stages) { PrePerformResult = false };
            handler.AddRegistrar(registrar);
            var command = new TestCommand(handler, stages);

            command.Execute(null);

            // The combined pre-perform result of false still reaches Perform, so the stages carry
            // on rather than stop. From then on PostPerform on both the command and the registrar
            // is told false, and so is ExecuteSuccess.
            Assert.False(command.PerformSawPrePerform);
            Assert.False(command.PostPerformSawPerform);
            Assert.False(registrar.PostPerformSaw);
            Assert.False(command.CommandData.ExecuteSuccess);

            // The same command runs again with only the perform result failing, so PrePerform now
            // passes.
            registrar.PrePerformResult = true;
            registrar.PerformResult = false;
            command.Execute(null);

            // Perform now sees true, yet the registrar's false perform result alone makes
            // PostPerform and ExecuteSuccess false.
            Assert.True(command.PerformSawPrePerform);
            Assert.False(command.PostPerformSawPerform);
            Assert.False(command.CommandData.ExecuteSuccess);
        }

        [Fact]
        public void CanExecute_AsksTheCanPerformRegistrars()
        {
            var stages = new List<string>();
            var handler = new CommandHandler();
            var registrar = new Registrar(stages);
            handler.AddRegistrar(registrar);
            var command = new TestCommand(handler, stages);

            // CanExecute asks the command's CanPerform and then the registrar's OnCanPerform. A
            // single false answer makes the result false, and that result is stored in
            // CanExecuteSuccess.
            Assert.True(command.CanExecute(null));
            registrar.CanPerformResult = false;
            Assert.False(command.CanExecute(null));
            Assert.False(command.CommandData.CanExecuteSuccess);
            // Both calls ran the full pair, so no answer is cached between CanExecute calls.
            Assert.Equal(new[] { "CanPerform", "OnCanPerform", "CanPerform", "OnCanPerform" }, stages);
        }

        [Fact]
        public void RemoveRegistrar_StopsCallingIt()
        {
            var stages = new List<string>();
            var handler = new CommandHandler();
            // This registrar would make Execute fail, so success after its removal shows it is no
            // longer called.
            var registrar = new Registrar(stages) { PrePerformResult = false };
            handler.AddRegistrar(registrar);
            handler.RemoveRegistrar(registrar);
            var command = new TestCommand(handler, stages);

            command.Execute(null);

            Assert.Equal(new[] { "PrePerform", "Perform", "PostPerform" }, stages);
            Assert.True(command.CommandData.ExecuteSuccess);
        }
    }
}
