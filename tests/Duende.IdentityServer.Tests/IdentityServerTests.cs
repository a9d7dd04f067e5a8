/*
 * Tests the pool-aware storage pieces against one in-memory store and accessor per test class
 * instance: the factory's pool when none is set, the outbox handler's pool switching and
 * restoring, the subscriber's dependence on both session markers, and the order of the built-in
 * schemas. The private Handler wraps a delegate so a test can observe storage or fail inside the
 * inner handler.
 */
using System.ComponentModel.Design;
using Duende.IdentityServer.Hosting.OutboxProcessor;
using Duende.IdentityServer.Stores;
using Duende.IdentityServer.Stores.Storage;
using Duende.IdentityServer.Stores.Storage.IdentityProviders;
using Duende.Storage.Internal;
using Duende.Storage.Internal.Outbox;
using Xunit;

namespace Duende.IdentityServer.Tests;

public class IdentityServerTests
{
    private readonly InMemoryPooledStore _store = new();
    private readonly PoolContextAccessor _accessor = new();

    [Fact]
    public async Task storage_factory_opens_default_pool_when_no_pool_is_set()
    {
        var factory = new DefaultStorageFactory(_store, _accessor);

        // Assert.Same can hold because the in-memory store caches one storage per pool id, so a
        // second OpenPool with the same id returns the same instance.
        Assert.Same(_store.OpenPool(PoolId.Default), await factory.GetStorage(default));
    }

    [Fact]
    public async Task outbox_handler_gives_inner_handler_the_storage_of_the_event_pool()
    {
        var factory = new DefaultStorageFactory(_store, _accessor);
        IStorage seen = null;
        var handler = new PoolAwareOutboxHandler(
            new Handler(async () => seen = await factory.GetStorage(default)), _accessor);
        // Setting another pool first shows that the handler replaces an existing pool rather than
        // only filling an empty one.
        _accessor.CurrentPoolId = new PoolId("before");

        await handler.HandleAsync(new PersistedOutboxEvent(new PoolId("tenant")), default);

        Assert.Same(_store.OpenPool(new PoolId("tenant")), seen);
    }

    [Fact]
    public async Task outbox_handler_puts_previous_pool_back_when_inner_handler_throws()
    {
        var accessor = new PlainAccessor { CurrentPoolId = new PoolId("before") };
        // The delegate throws before any await, yet Handler.HandleAsync is async, so the exception
        // is carried in the returned task and ThrowsAsync still catches it.
        var handler = new PoolAwareOutboxHandler(new Handler(() => throw new InvalidOperationException()), accessor);

        await Assert.ThrowsAsync<InvalidOperationException>(
            () => handler.HandleAsync(new PersistedOutboxEvent(new PoolId("tenant")), default));

        Assert.Equal(new PoolId("before"), accessor.CurrentPoolId);
    }

    [Fact]
    public void session_expiration_subscriber_is_enabled_only_with_both_markers()
    {
        var services = new ServiceContainer();
        // The subscriber is created before any marker is registered, so the test needs IsEnabled
        // to reflect registrations made after construction.
        var subscriber = new SessionExpirationSubscriber(services);

        services.AddService(typeof(IStorageBackedSessionsMarker), new StorageBackedSessionsMarker());
        Assert.False(subscriber.IsEnabled);
        services.AddService(typeof(IServerSideSessionsMarker), new ServerSideSessionsMarker());
        Assert.True(subscriber.IsEnabled);
    }

    [Fact]
    public void built_in_schemas_are_oidc_then_saml()
    {
        // Assert.Equal compares the sequences element by element, so the order oidc then saml is
        // part of what is checked.
        Assert.Equal(["oidc", "saml"], BuiltInSchemas.All.Select(schema => schema.SchemaId));
    }

    private sealed class Handler : IOutboxSubscriberHandler
    {
        private readonly Func<Task> _handle;

        public Handler(Func<Task> handle)
        {
            _handle = handle;
        }

        public async Task<HandleOutcomeResult> HandleAsync(PersistedOutboxEvent item, CancellationToken ct)
        {
            // Awaiting the delegate lets its exception leave HandleAsync as a faulted task instead
            // of being lost.
            await _handle();
            return HandleOutcomeResult.Handled;
        }
    }

    // Not AsyncLocal: only the handler itself can put the pool back.
    private sealed class PlainAccessor : IPoolContextAccessor
    {
        public PoolId? CurrentPoolId { get; set; }
    }
}
