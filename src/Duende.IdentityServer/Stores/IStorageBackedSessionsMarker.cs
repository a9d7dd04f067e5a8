namespace Duende.IdentityServer.Stores;

/// <summary>Registered when storage-backed sessions are in use.</summary>
internal interface IStorageBackedSessionsMarker;

/// <summary>
/// Registered together with the server-side marker, this enables the session expiration subscriber.
/// </summary>
internal sealed class StorageBackedSessionsMarker : IStorageBackedSessionsMarker;
