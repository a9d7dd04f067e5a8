using Duende.IdentityServer.Stores.Storage;
using Duende.Storage.Internal;
using Duende.Storage.Internal.Outbox;

namespace Duende.IdentityServer.Hosting.OutboxProcessor;

/// <summary>
/// Wraps an outbox subscriber handler to set the <see cref="IPoolContextAccessor.CurrentPoolId"/>
/// from the <see cref="Duende.Storage.Internal.Outbox.PersistedOutboxEvent.PoolId"/> of the event being processed.
/// This ensures that each outbox event is handled in the context of the pool it was enqueued in,
/// so that handlers (and the DefaultStorageFactory) resolve the correct pool.
/// </summary>
internal sealed class PoolAwareOutboxHandler : IOutboxSubscriberHandler
{
    /// <summary>
    /// Calls are delegated here; this wrapper only changes which pool is current while the inner
    /// handler runs.
    /// </summary>
    private IOutboxSubscriberHandler _inner;
    private IPoolContextAccessor _poolContextAccessor;

    public PoolAwareOutboxHandler(IOutboxSubscriberHandler inner, IPoolContextAccessor poolContextAccessor)
    {
        _inner = inner;
        _poolContextAccessor = poolContextAccessor;
    }

    public async Task<HandleOutcomeResult> HandleAsync(PersistedOutboxEvent item, CancellationToken ct)
    {
        // Captured so the pool active before this event is restored afterwards.
        var previousPoolId = _poolContextAccessor.CurrentPoolId;
        try
        {
            // Must be set before the inner handler runs, so the storage it resolves opens the
            // event's pool.
            _poolContextAccessor.CurrentPoolId = item.PoolId;
            return await _inner.HandleAsync(item, ct);
        }
        finally
        {
            // Restored in finally so a failing or cancelled handler still leaves the previous pool
            // current.
            _poolContextAccessor.CurrentPoolId = previousPoolId;
        }
    }
}
