using Duende.IdentityServer.Stores;
using Duende.Storage.Internal.Outbox;

namespace Duende.IdentityServer.Hosting.OutboxProcessor;

/// <summary>
/// Outbox subscriber for session expiration. It is enabled only when both
/// storage-backed sessions and server-side sessions are registered.
/// </summary>
internal sealed class SessionExpirationSubscriber : IOutboxSubscriber
{
    private IServiceProvider _serviceProvider;

    public SessionExpirationSubscriber(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    internal static readonly SubscriberName Name = SubscriberName.Create("SessionExpiration");
    public SubscriberName SubscriberName => Name;
    /// <summary>
    /// Evaluated on every read. The subscriber is disabled unless both marker services are
    /// registered.
    /// </summary>
    public bool IsEnabled =>
        _serviceProvider.GetService(typeof(IStorageBackedSessionsMarker)) != null
        && _serviceProvider.GetService(typeof(IServerSideSessionsMarker)) != null;
    public IReadOnlySet<OutboxEventName> EventNames { get; }
    public IReadOnlySet<int> EntityTypeIds { get; }
}
