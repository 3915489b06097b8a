/*
 * Adds a Unity container extension that maps ICommandHandler to CommandHandler with
 * container-controlled lifetime. Every resolve within that container therefore returns one shared
 * handler, and all registrars added to it meet in one place.
 */
namespace Meltenex.Infrastructure
{
    using Unity;
    using Unity.Extension;
    using Unity.Lifetime;

    using Meltenex.Infrastructure.Commanding;

    public class InfrastructureContainerExtension : UnityContainerExtension
    {
        #region Overrides of UnityContainerExtension

        protected override void Initialize()
        {
            // Register Command Handler as a singleton.
            Container.RegisterType<ICommandHandler, CommandHandler>(new ContainerControlledLifetimeManager());
        }

        #endregion
    }
}
